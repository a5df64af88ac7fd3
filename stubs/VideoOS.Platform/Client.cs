// Stand-in for VideoOS.Platform.Client: the Smart Client's plugin base classes, their user
// controls and the view layout of a workspace.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VideoOS.Platform.Client
{
    public enum WorkSpaceState { Normal }

    public static class ClientControl
    {
        public static readonly Guid LiveBuildInWorkSpaceId = new Guid("6f9b5f2a-0c4e-4d0b-9a51-3c2f7d1e8b40");
    }

    public class ViewItemUserControl : UserControl
    {
    }

    public class PropertiesUserControl : UserControl
    {
    }

    public class SidePanelUserControl : UserControl
    {
    }

    public class OptionsDialogUserControl : UserControl
    {
    }

    public class SidePanelPlaceDefinition
    {
        public Guid WorkSpaceId { get; set; }
        public List<WorkSpaceState> WorkSpaceStates { get; set; }
    }

    /// <summary>A view: its layout (rectangles in a 1000 x 1000 space) and what fills each slot.</summary>
    public class ViewAndLayoutItem : Item
    {
        public static readonly Guid CameraBuiltinId = new Guid("3b5a7c1e-9d2f-4e8a-b6c0-1f4d8e2a7c95");
        private readonly Dictionary<int, Tuple<Guid, Dictionary<string, string>>> _slots = new Dictionary<int, Tuple<Guid, Dictionary<string, string>>>();

        public ViewAndLayoutItem() : base(new FQID { ObjectId = Guid.NewGuid() }, "")
        {
        }

        public Rectangle[] Layout { get; set; }

        public void InsertViewItemPlugin(int index, ViewItemPlugin plugin, Dictionary<string, string> properties)
        {
            InsertBuiltinViewItem(index, plugin.Id, properties);
        }

        public void InsertBuiltinViewItem(int index, Guid builtinId, Dictionary<string, string> properties)
        {
            if (index < 0 || index >= Layout.Length)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            _slots[index] = Tuple.Create(builtinId, properties);
        }

        public Guid ViewItemId(int index)
        {
            return _slots.ContainsKey(index) ? _slots[index].Item1 : Guid.Empty;
        }

        public string ViewItemConfigurationString(int index)
        {
            return _slots.ContainsKey(index) ? string.Join(";", _slots[index].Item2.Select(p => p.Key + "=" + p.Value)) : "";
        }
    }

    public abstract class ViewItemPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract Image Icon { get; }
        public virtual bool HideSetupItem { get { return false; } }
        public abstract void Init();
        public abstract void Close();
        public abstract ViewItemManager GenerateViewItemManager();
    }

    /// <summary>Shared data of a view item plugin; its properties are kept under the manager's name.</summary>
    public abstract class ViewItemManager : PluginProperties
    {
        private readonly string _name;

        protected ViewItemManager(string name)
        {
            _name = name;
        }

        internal override string PropertiesOwner { get { return _name; } }

        public virtual void PropertiesLoaded()
        {
        }

        public abstract ViewItemUserControl GenerateViewItemUserControl();
        public abstract PropertiesUserControl GeneratePropertiesUserControl();

        public void LoadProperties()
        {
            Load();
            PropertiesLoaded();
        }

        public void SaveProperties()
        {
            Save();
        }
    }

    public abstract class WorkSpacePlugin : PluginProperties
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract bool IsSetupStateSupported { get; }
        public abstract void Init();
        public abstract void Close();

        public ViewAndLayoutItem ViewAndLayoutItem { get; } = new ViewAndLayoutItem();
        public string Notification { get; set; }

        internal override string PropertiesOwner { get { return Id.ToString(); } }

        public virtual void ViewItemConfigurationModified(int index)
        {
        }

        /// <summary>
        /// The global flag is ignored in this stub. The SDK keeps global and user-specific
        /// properties apart.
        /// </summary>
        public void LoadProperties(bool global)
        {
            Load();
        }

        public void SaveProperties(bool global)
        {
            Save();
        }
    }

    public abstract class SidePanelPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract SidePanelUserControl GenerateUserControl();
        public abstract List<SidePanelPlaceDefinition> SidePanelPlaceDefinitions { get; }
    }

    public abstract class OptionsDialogPlugin : PluginProperties
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract OptionsDialogUserControl GenerateUserControl();
        public abstract bool SaveChanges();
        public abstract string GetLastSaveError();

        internal override string PropertiesOwner { get { return Id.ToString(); } }

        /// <summary>
        /// As with workspaces, global is ignored here, unlike in the SDK.
        /// </summary>
        public void LoadProperties(bool global)
        {
            Load();
        }

        public void SaveProperties(bool global)
        {
            Save();
        }
    }
}
