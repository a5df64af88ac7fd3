using System.Windows.Forms;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// The page that RalveRoOptionsDialogPlugin shows in the options dialog.
    /// </summary>
    public class RalveRoOptionsDialogUserControl : OptionsDialogUserControl
    {
        public RalveRoOptionsDialogUserControl()
        {
            Controls.Add(new Label { Text = "RalveRo Options", Dock = DockStyle.Fill });
        }
    }
}
