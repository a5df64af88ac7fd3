using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace RalveRo.Admin
{
    /// <summary>
    /// Lets an administrator create, edit and delete the radar NIO items. An item's Properties hold
    /// "IP" (the URL of the radar's web page), "User", "Password" and, per camera on the workspace,
    /// the camera's FQID string as key and its 1-based slot as value; nothing else, because
    /// RalveRoWorkSpacePlugin counts them.
    /// </summary>
    public class RalveRoItemManager : ItemManager
    {
        private readonly Guid _kind;
        private Item _item;
        private TextBox _name;
        private TextBox _ip;
        private TextBox _user;
        private TextBox _password;

        /// <summary>
        /// One slot box per camera that the configuration knows, keyed by the camera's FQID string.
        /// </summary>
        private Dictionary<string, TextBox> _slots;

        public RalveRoItemManager(Guid kind)
        {
            _kind = kind;
        }

        public override List<Item> GetItems()
        {
            return Configuration.Instance.GetItemConfigurations(RalveRoDefinition.RalveRoPluginId, null, _kind);
        }

        public override Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            // Init reads User and Password of every item, so a new item has them from the start.
            Item item = new Item(suggestedFQID, "New NIO");
            item.Properties = new Dictionary<string, string> { { "IP", "" }, { "User", "" }, { "Password", "" } };
            Configuration.Instance.SaveItemConfiguration(RalveRoDefinition.RalveRoPluginId, item);
            return item;
        }

        public override UserControl GenerateDetailUserControl()
        {
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, AutoScroll = true };
            _name = AddRow(table, "Name", "Name");
            _ip = AddRow(table, "IP", "Radar web page (URL)");
            _user = AddRow(table, "User", "User");
            _password = AddRow(table, "Password", "Password");
            _password.UseSystemPasswordChar = true;
            _slots = new Dictionary<string, TextBox>();
            foreach (Item camera in Configuration.Instance.GetItemsByKind(Kind.Camera))
            {
                string key = camera.FQID.ToString();
                _slots[key] = AddRow(table, key, "Slot of " + camera.Name + " (1-9, blank: not shown)");
            }
            UserControl userControl = new UserControl();
            userControl.Controls.Add(table);
            return userControl;
        }

        public override void FillUserControl(Item item)
        {
            _item = item;
            _name.Text = item.Name;
            _ip.Text = Property(item, "IP");
            _user.Text = Property(item, "User");
            _password.Text = Property(item, "Password");
            foreach (KeyValuePair<string, TextBox> slot in _slots)
            {
                slot.Value.Text = Property(item, slot.Key);
            }
        }

        public override void ClearUserControl()
        {
            FillUserControl(new Item(new FQID(), ""));
            _item = null;
        }

        /// <summary>
        /// Writes the detail control back into the item and saves it. An empty name is refused.
        /// </summary>
        public override bool ValidateAndSaveUserControl()
        {
            if (string.IsNullOrWhiteSpace(_name.Text))
            {
                return false;
            }
            _item.Name = _name.Text.Trim();
            _item.Properties = new Dictionary<string, string> { { "IP", _ip.Text.Trim() }, { "User", _user.Text }, { "Password", _password.Text } };
            foreach (KeyValuePair<string, TextBox> slot in _slots)
            {
                if (slot.Value.Text.Trim().Length > 0)
                {
                    _item.Properties[slot.Key] = slot.Value.Text.Trim();
                }
            }
            Configuration.Instance.SaveItemConfiguration(RalveRoDefinition.RalveRoPluginId, _item);
            return true;
        }

        public override void DeleteItem(Item item)
        {
            Configuration.Instance.DeleteItemConfiguration(RalveRoDefinition.RalveRoPluginId, item);
        }

        private static TextBox AddRow(TableLayoutPanel table, string name, string label)
        {
            TextBox textBox = new TextBox { Name = name, Width = 300 };
            table.Controls.Add(new Label { Text = label, AutoSize = true });
            table.Controls.Add(textBox);
            return textBox;
        }

        private static string Property(Item item, string key)
        {
            string value;
            return item.Properties.TryGetValue(key, out value) ? value : "";
        }
    }
}
