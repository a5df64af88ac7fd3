using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// Wraps a configuration item so that a combo box shows its name; ToString is what the list
    /// displays.
    /// </summary>
    internal class ComboBoxNode
    {
        internal Item Item { get; private set; }

        internal ComboBoxNode(Item item)
        {
            Item = item;
        }

        public override string ToString()
        {
            // Throws if the wrapped item is null, because nothing here guards against it.
            return Item.Name;
        }
    }

    /// <summary>
    /// This class demonstrates how to use an ViewItemManager to manage data that needs to be shared between
    /// all instances of an ViewItemPlugin - based on the same Guid - used on several ViewItems.
    /// </summary>
    public class RalveRoViewItemManager : ViewItemManager
    {
        Guid _selectedItemId;
        string _selectedItemName;
        List<Item> _configItems;

        /// <summary>
        /// Initializes a new instance of the RalveRoViewItemManager class.
        /// </summary>
        public RalveRoViewItemManager()
            : base("RalveRoViewItemManager")
        {
        }

        /// <summary>
        /// Standard implementation of the PropertiesLoaded method.
        /// </summary>
        public override void PropertiesLoaded()
        {
            // The selection is persisted as the string form of a Guid, and it is null when nothing
            // has been saved yet.
            string str = GetProperty("SelectedGUID");

            // The configuration list is loaded before the selection is restored so that
            // SelectedItemId can resolve a name from it.
            _configItems = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(RalveRoDefinition.RalveRoPluginId, null, RalveRoDefinition.RalveRoKind);

            if (str != null)
            {
                if (_configItems != null)
                {
                    // The Guid constructor throws on a malformed stored string. Setting
                    // SelectedItemId also writes the property back and saves it again.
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
            return new RalveRoViewItemUserControl(this);
        }

        /// <summary>
        /// Return the UserControl that should be displayed on the properties panel when a ViewItem has been selected in the tree of the SetupModeWorkSpace.
        /// </summary>
        /// <returns></returns>
        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            return new RalveRoPropertiesUserControl(this);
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
            // Every assignment persists at once, including one that restores the value already
            // stored.
            set
            {
                _selectedItemId = value;
                SetProperty("SelectedGUID", _selectedItemId.ToString());
                if (_configItems != null)
                {
                    foreach (Item item in _configItems)
                    {
                        // If no configuration item matches, SelectedItemName keeps its previous
                        // value instead of being cleared.
                        if (item.FQID.ObjectId == _selectedItemId)
                        {
                            SelectedItemName = item.Name;
                        }
                    }
                }

                // This saves immediately, so a setter call during loading leads to one more save.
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
