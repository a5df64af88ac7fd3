using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// This class demonstrates how to use an ViewItemManager to manage data that needs to be shared between
    /// all instances of an ViewItemPlugin - based on the same Guid - used on several ViewItems.
    /// </summary>
    public class RalveRoWorkSpaceViewItemManager : ViewItemManager
    {
        Guid _someid;
        string _someName;
        List<Item> _configItems = null;
        /// <summary>
        /// One user control is made per manager and returned on every request, so all view items of
        /// this manager share that single instance.
        /// </summary>
        public RalveRoWorkSpaceViewItemUserControl _workSpaceViewItemUserControl = null;
        public RalveRoWorkSpaceViewItemManager(string url, string pw, string user, string nioName)
            : base("RalveRoWorkSpaceViewItemManager")
        {
            // The sensor connection details go straight to the control when it is built; the
            // manager does not keep them.
            _workSpaceViewItemUserControl = new RalveRoWorkSpaceViewItemUserControl(url,pw,user,nioName);
        }

        /// <summary>
        /// Standard implementation of the PropertiesLoaded method.
        /// </summary>
        public override void PropertiesLoaded()
        {
            // The selection is persisted as the string form of a Guid, and it is null when nothing
            // has been saved yet.
            string str = GetProperty("SelectedGUID");

            // The configuration list is loaded first so that SomeId can resolve the name.
            _configItems = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(RalveRoDefinition.RalveRoPluginId, null, RalveRoDefinition.RalveRoKind);

            if (str != null)
            {
                if (_configItems != null)
                {
                    // Throws if the stored string is not a valid Guid. Setting SomeId saves the
                    // properties again.
                    SomeId = new Guid(str);
                }
            }
        }

        /// <summary>
        /// Return the UserControl that should be displayed in a ViewItem instance.
        /// </summary>
        /// <returns></returns>
        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            // Returns the same prebuilt instance every time rather than a new control.
            return _workSpaceViewItemUserControl;
        }

        /// <summary>
        /// Return the UserControl that should be displayed on the properties panel when a ViewItem has been selected in the tree of the SetupModeWorkSpace.
        /// </summary>
        /// <returns></returns>
        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            // An empty base properties panel, so this item has no editable settings.
            return new PropertiesUserControl();
        }

        /// <summary>
        /// Get the Configuration items.
        /// </summary>
        public List<Item> ConfigItems
        {
            get { return _configItems; }
        }

        /// <summary>
        /// Gets or sets which item is selected by the user.
        /// </summary>
        public Guid SomeId
        {
            get { return _someid; }
            // Every assignment stores the Guid string and saves immediately.
            set
            {
                _someid = value;
                SetProperty("SelectedGUID", _someid.ToString());
                if (_configItems != null)
                {
                    foreach (Item item in _configItems)
                    {
                        // If nothing matches, SomeName keeps its old value.
                        if (item.FQID.ObjectId == _someid)
                        {
                            SomeName = item.Name;
                        }
                    }
                }

                SaveProperties();
            }
        }

        public string SomeName
        {
            get { return _someName; }
            set { _someName = value; }
        }
    }
}
