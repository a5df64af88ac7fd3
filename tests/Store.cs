using System;
using System.IO;
using System.Linq;
using VideoOS.Platform;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalveRo.Tests
{
    /// <summary>Puts items into a fresh configuration store and starts the plug-in as its host does.</summary>
    internal static class Store
    {
        internal static readonly Item[] Cameras = Enumerable.Range(1, 6)
            .Select(i => new Item(new FQID { ServerId = "localhost", ObjectId = Guid.NewGuid(), Kind = Kind.Camera }, "Camera " + i)).ToArray();

        /// <summary>A new store that knows the six cameras and no NIO item.</summary>
        internal static void New()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(file, "<store>" + string.Concat(Cameras.Select(c =>
                $"<item kind=\"{Kind.Camera}\" id=\"{c.FQID.ObjectId}\" name=\"{c.Name}\" />")) + "</store>");
            Configuration.Instance.Load(file);
        }

        /// <summary>Saves a NIO item; slots[i] is the slot of camera i ("" leaves it off).</summary>
        internal static Item Nio(string name, string ip, params string[] slots)
        {
            Item item = new Item(new FQID { ObjectId = Guid.NewGuid(), Kind = RalveRoDefinition.RalveRoKind }, name);
            item.Properties["IP"] = ip;
            item.Properties["User"] = "admin";
            item.Properties["Password"] = "secret";
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] != "")
                {
                    item.Properties[Cameras[i].FQID.ToString()] = slots[i];
                }
            }
            Configuration.Instance.SaveItemConfiguration(RalveRoDefinition.RalveRoPluginId, item);
            return item;
        }

        internal static RalveRoDefinition Init(EnvironmentType environment)
        {
            EnvironmentManager.Instance.EnvironmentType = environment;
            RalveRoDefinition definition = new RalveRoDefinition();
            definition.Init();
            return definition;
        }
    }
}
