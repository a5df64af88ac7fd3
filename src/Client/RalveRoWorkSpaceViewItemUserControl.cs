using System.Windows.Forms;
using CefSharp.WinForms;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// The web view of a NIO workspace: the NIO's name above the radar's web page. The browser opens
    /// the login page, and SpotterIRequestHandler then signs in and loads the site root.
    /// </summary>
    public class RalveRoWorkSpaceViewItemUserControl : ViewItemUserControl
    {
        /// <summary>
        /// Always created, even for an empty URL, because RalveRoDefinition.Close disposes it.
        /// </summary>
        public ChromiumWebBrowser browser;

        public RalveRoWorkSpaceViewItemUserControl(string url, string pw, string user, string nioName)
        {
            // The handler picks its separator from the configured URL's last character, which fits
            // only a login page opened as url + "/login.html".
            browser = new ChromiumWebBrowser(url + "/login.html");
            browser.RequestHandler = new SpotterIRequestHandler(user, pw, url);
            browser.Dock = DockStyle.Fill;
            Controls.Add(browser);
            Controls.Add(new Label { Text = nioName, Dock = DockStyle.Top });
        }
    }
}
