using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// Properties of RalveRoViewItemPlugin: the NIO item to show, chosen from the manager's
    /// configuration items. Choosing one sets the manager's SelectedItemId, which saves it.
    /// </summary>
    public class RalveRoPropertiesUserControl : PropertiesUserControl
    {
        public RalveRoPropertiesUserControl(RalveRoViewItemManager viewItemManager)
        {
            ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
            foreach (Item item in viewItemManager.ConfigItems)
            {
                int index = comboBox.Items.Add(new ComboBoxNode(item));
                if (item.FQID.ObjectId == viewItemManager.SelectedItemId)
                {
                    comboBox.SelectedIndex = index;
                }
            }
            comboBox.SelectedIndexChanged += (sender, e) => viewItemManager.SelectedItemId = ((ComboBoxNode)comboBox.SelectedItem).Item.FQID.ObjectId;
            Controls.Add(comboBox);
        }
    }
}
