using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// The view item of RalveRoViewItemPlugin: it shows the name of the NIO item selected in its
    /// properties.
    /// </summary>
    public class RalveRoViewItemUserControl : ViewItemUserControl
    {
        public RalveRoViewItemUserControl(RalveRoViewItemManager viewItemManager)
        {
            Controls.Add(new Label { Text = viewItemManager.SelectedItemName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
