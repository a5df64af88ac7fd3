using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// The ViewItemManager of one view item of a NIO workspace: its selection and its web view.
    /// </summary>
    public class RalveRoWorkSpaceViewItemManager : ViewItemManager
    {
        Guid _selectedItemId;
        string _selectedItemName;
        List<Item> _configItems = null;
        string _url, _pw, _user, _nioName;
        /// <summary>
        /// The latest user control of this manager; RalveRoDefinition.Close disposes its browser.
        /// </summary>
        public RalveRoWorkSpaceViewItemUserControl _workSpaceViewItemUserControl = null;
        public RalveRoWorkSpaceViewItemManager(string url, string pw, string user, string nioName)
            : base("RalveRoWorkSpaceViewItemManager")
        {
            // The sensor connection details are kept for the controls made after this one.
            _url = url;
            _pw = pw;
            _user = user;
            _nioName = nioName;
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

            // The configuration list is loaded first so that SelectedItemId can resolve the name.
            _configItems = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(RalveRoDefinition.RalveRoPluginId, null, RalveRoDefinition.RalveRoKind);

            if (str != null)
            {
                if (_configItems != null)
                {
                    // Throws if the stored string is not a valid Guid. Setting SelectedItemId saves
                    // the properties again.
                    SelectedItemId = new Guid(str);
                }
            }
        }

        /// <summary>
        /// Return the UserControl that should be displayed in a ViewItem instance.
        /// </summary>
        /// <returns></returns>
        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            // A control sits in one view item only, so a new one is made once the last is shown or
            // disposed.
            if (_workSpaceViewItemUserControl.Parent != null || _workSpaceViewItemUserControl.IsDisposed)
            {
                _workSpaceViewItemUserControl = new RalveRoWorkSpaceViewItemUserControl(_url, _pw, _user, _nioName);
            }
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
        public Guid SelectedItemId
        {
            get { return _selectedItemId; }
            // Every assignment stores the Guid string and saves immediately.
            set
            {
                _selectedItemId = value;
                SetProperty("SelectedGUID", _selectedItemId.ToString());
                if (_configItems != null)
                {
                    foreach (Item item in _configItems)
                    {
                        // If nothing matches, SelectedItemName keeps its old value.
                        if (item.FQID.ObjectId == _selectedItemId)
                        {
                            SelectedItemName = item.Name;
                        }
                    }
                }

                SaveProperties();
            }
        }

        public string SelectedItemName
        {
            get { return _selectedItemName; }
            set { _selectedItemName = value; }
        }
    }
}
