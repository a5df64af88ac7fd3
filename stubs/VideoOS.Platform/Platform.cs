// Stand-in for the VideoOS.Platform SDK (namespace VideoOS.Platform) and the host's services:
// items, the environment with its message dispatch, and the management server's configuration,
// kept in an XML store file. Only the members that RalveRo and its host program call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform
{
    public enum EnvironmentType { Service, SmartClient, Standalone }

    public enum FolderType { No }

    public static class Kind
    {
        public static readonly Guid Camera = new Guid("5135ba21-f1dc-4321-806a-6ce2017343c0");
    }

    public class FQID
    {
        public string ServerId { get; set; }
        public Guid ObjectId { get; set; }
        public Guid Kind { get; set; }
        public FolderType FolderType { get; set; }

        public override string ToString()
        {
            return "Server:" + ServerId + ", ObjectId:" + ObjectId + ", Type:" + Kind;
        }
    }

    public class Item
    {
        public Item(FQID fqid, string name)
        {
            FQID = fqid;
            Name = name;
            Properties = new Dictionary<string, string>();
        }

        public FQID FQID { get; set; }
        public string Name { get; set; }
        public Dictionary<string, string> Properties { get; set; }

        /// <summary>
        /// GetChildren always gives an empty list in this stub, whatever the item; in the SDK an
        /// item's children come from the configuration.
        /// </summary>
        public virtual List<Item> GetChildren()
        {
            return new List<Item>();
        }
    }

    public class SecurityAction
    {
    }

    public abstract class PluginDefinition
    {
        public abstract void Init();
        public abstract void Close();
        public abstract Guid Id { get; }
        public abstract Guid SharedNodeId { get; }
        public abstract string Name { get; }
        public abstract string Manufacturer { get; }
        public abstract string VersionString { get; }
        public abstract Image Icon { get; }
        public abstract List<string> PluginDefinedMessageIds { get; }
        public abstract List<SecurityAction> SecurityActions { get; set; }
        public abstract List<ItemNode> ItemNodes { get; }
        public abstract System.Windows.Forms.UserControl GenerateUserControl();
        public abstract bool UserControlFillEntirePanel { get; }
        public abstract System.Collections.ObjectModel.Collection<LicenseInformation> PluginLicenseRequest { get; }
        public abstract List<ViewItemPlugin> ViewItemPlugins { get; }
        public abstract List<OptionsDialogPlugin> OptionsDialogPlugins { get; }
        public abstract List<SidePanelPlugin> SidePanelPlugins { get; }
        public abstract List<WorkSpacePlugin> WorkSpacePlugins { get; }
        public abstract List<BackgroundPlugin> BackgroundPlugins { get; }
    }

    /// <summary>The environment the host runs the plug-in in, its messages and its licences.</summary>
    public class EnvironmentManager
    {
        public static readonly EnvironmentManager Instance = new EnvironmentManager();
        private readonly List<Tuple<MessageIdFilter, MessageReceiver>> _receivers = new List<Tuple<MessageIdFilter, MessageReceiver>>();

        public EnvironmentType EnvironmentType { get; set; }

        public LicenseManager LicenseManager { get; } = new LicenseManager();

        public object RegisterReceiver(MessageReceiver receiver, MessageIdFilter filter)
        {
            var registration = Tuple.Create(filter, receiver);
            _receivers.Add(registration);
            return registration;
        }

        public void UnRegisterReceiver(object registration)
        {
            _receivers.Remove((Tuple<MessageIdFilter, MessageReceiver>)registration);
        }

        public void SendMessage(Message message)
        {
            foreach (var registration in _receivers.ToList())
            {
                if (registration.Item1.MessageId == message.MessageId)
                {
                    registration.Item2(message, null, null);
                }
            }
        }
    }

    /// <summary>
    /// The management server's configuration: items (the plug-in's and the cameras) and the saved
    /// properties of plugins, kept in an XML store that every save writes back to its file.
    /// </summary>
    public class Configuration
    {
        public static readonly Configuration Instance = new Configuration();
        private XElement _store = new XElement("store");
        private string _file;

        /// <summary>Reads the store file; a file that does not exist yet gives an empty store.</summary>
        public void Load(string file)
        {
            _file = file;
            _store = File.Exists(file) ? XElement.Load(file) : new XElement("store");
        }

        /// <summary>
        /// parentItem is ignored in this stub, so every stored item of the kind saved for the
        /// plug-in comes back; in the SDK the parent item selects which level of the item tree is
        /// read.
        /// </summary>
        public List<Item> GetItemConfigurations(Guid pluginId, Item parentItem, Guid kind)
        {
            return Items(kind, pluginId.ToString());
        }

        /// <summary>The items of a kind that no plug-in owns, such as the cameras.</summary>
        public List<Item> GetItemsByKind(Guid kind)
        {
            return Items(kind, null);
        }

        public void SaveItemConfiguration(Guid pluginId, Item item)
        {
            ItemElement(item.FQID.ObjectId)?.Remove();
            _store.Add(Write(new XElement("item", new XAttribute("plugin", pluginId), new XAttribute("kind", item.FQID.Kind),
                new XAttribute("id", item.FQID.ObjectId), new XAttribute("name", item.Name)), item.Properties));
            Save();
        }

        public void DeleteItemConfiguration(Guid pluginId, Item item)
        {
            ItemElement(item.FQID.ObjectId)?.Remove();
            Save();
        }

        internal Dictionary<string, string> GetProperties(string owner)
        {
            var element = _store.Elements("properties").FirstOrDefault(e => (string)e.Attribute("owner") == owner);
            return element == null ? new Dictionary<string, string>() : Read(element);
        }

        internal void SaveProperties(string owner, Dictionary<string, string> properties)
        {
            _store.Elements("properties").Where(e => (string)e.Attribute("owner") == owner).Remove();
            _store.Add(Write(new XElement("properties", new XAttribute("owner", owner)), properties));
            Save();
        }

        private List<Item> Items(Guid kind, string pluginId)
        {
            return _store.Elements("item").Where(e => (Guid)e.Attribute("kind") == kind && (string)e.Attribute("plugin") == pluginId).Select(e =>
            {
                var item = new Item(new FQID { ServerId = "localhost", ObjectId = (Guid)e.Attribute("id"), Kind = kind }, (string)e.Attribute("name"));
                item.Properties = Read(e);
                return item;
            }).ToList();
        }

        private XElement ItemElement(Guid id)
        {
            return _store.Elements("item").FirstOrDefault(e => (Guid)e.Attribute("id") == id);
        }

        private static Dictionary<string, string> Read(XElement element)
        {
            return element.Elements("property").ToDictionary(p => (string)p.Attribute("key"), p => (string)p.Attribute("value"));
        }

        private static XElement Write(XElement element, Dictionary<string, string> properties)
        {
            element.Add(properties.Select(p => new XElement("property", new XAttribute("key", p.Key), new XAttribute("value", p.Value ?? ""))));
            return element;
        }

        private void Save()
        {
            if (_file != null)
            {
                _store.Save(_file);
            }
        }
    }

    /// <summary>Properties that a plugin keeps in the configuration under its owner's key.</summary>
    public abstract class PluginProperties
    {
        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        internal abstract string PropertiesOwner { get; }

        public string GetProperty(string key)
        {
            string value;
            _properties.TryGetValue(key, out value);
            return value;
        }

        public void SetProperty(string key, string value)
        {
            _properties[key] = value;
        }

        internal void Load()
        {
            _properties = Configuration.Instance.GetProperties(PropertiesOwner);
        }

        internal void Save()
        {
            Configuration.Instance.SaveProperties(PropertiesOwner, _properties);
        }
    }
}
