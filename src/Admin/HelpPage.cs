using System.Windows.Forms;

namespace RalveRo.Admin
{
    /// <summary>
    /// The help page of the plug-in's node: how to configure a NIO item.
    /// </summary>
    public class HelpPage : UserControl
    {
        public HelpPage()
        {
            // One label fills the whole page, so the text wraps to the panel's width. Each \r\n
            // pair is a line break, and two of them leave a blank line between paragraphs.
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = "RalveRo shows a radar unit (NIO) beside its cameras in the Smart Client.\r\n\r\n" +
                       "Under \"RalveRo NIO\", create one item per radar and give it a name, the URL of the radar's web page (IP), " +
                       "and the user and password that sign in to it. For each camera to show beside the radar, enter its slot " +
                       "on the workspace: 1 to 5, or 1 to 9 when more than five cameras are placed. A blank slot leaves the camera out.\r\n\r\n" +
                       "Each NIO item gets a workspace of its own in the Smart Client."
            });
        }
    }
}
