using System.Windows.Forms;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// The side panel that RalveRoSidePanelPlugin places in the Live workspace.
    /// </summary>
    public class RalveRoSidePanelUserControl : SidePanelUserControl
    {
        public RalveRoSidePanelUserControl()
        {
            Controls.Add(new Label { Text = "RalveRo Side panel", Dock = DockStyle.Fill });
        }
    }
}
