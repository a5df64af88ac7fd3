/*
 * Starts the radar test server once for the class through an xUnit class fixture. Each test then
 * saves one NIO item pointing at that server, starts the plug-in as a Smart Client and builds the
 * web view control of the single workspace view item. The browser's Text is read as the page the
 * web view ended on. Tests differ in the URL and password stored, or in a request passed by hand
 * to the browser's request handler.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CefSharp;
using CefSharp.WinForms;
using RalveRo.Client;
using VideoOS.Platform;
using Xunit;

namespace RalveRo.Tests
{
    /// <summary>The workspace's web view signing in to the radar stand-in on a loopback port.</summary>
    public class WebViewTests : IClassFixture<WebViewTests.Radar>
    {
        private readonly Radar _radar;

        public WebViewTests(Radar radar)
        {
            _radar = radar;
            // The radar process is shared by the whole class, but the store is new for each test.
            Store.New();
        }

        [Fact]
        public void RightPasswordEndsSignedInOnTheRadarPage()
        {
            // The page names the signed-in user and an Accept-Language of da.
            Assert.Contains("Signed in as admin. Accept-Language: da", WebPage(Store.Nio("North gate", _radar.Url)));
        }

        [Fact]
        public void UrlEndingInSlashSignsInToo()
        {
            Assert.Contains("Signed in as admin.", WebPage(Store.Nio("North gate", _radar.Url + "/")));
        }

        [Fact]
        public void WrongPasswordEndsNotSignedIn()
        {
            Item nio = Store.Nio("North gate", _radar.Url);
            nio.Properties["Password"] = "wrong";
            // Saving again replaces the stored item by ObjectId, so the web view reads the wrong
            // password.
            Configuration.Instance.SaveItemConfiguration(RalveRoDefinition.RalveRoPluginId, nio);

            Assert.Equal("not signed in", WebPage(nio));
        }

        [Fact]
        public void ALoginPathOnAnotherHostGetsNoCredentialsAndLeavesThePage()
        {
            RalveRoWorkSpaceViewItemUserControl control = WebView(Store.Nio("North gate", _radar.Url));
            // The request goes to another host whose query names the login path. The handler is
            // called directly, with null for the other arguments.
            ChromiumWebBrowser.Request request = new ChromiumWebBrowser.Request { Url = "http://localhost:1/pixel?next=/api/auth/login", Headers = new NameValueCollection() };

            control.browser.RequestHandler.OnBeforeResourceLoad(control.browser, null, null, request, null);
            control.browser.RequestHandler.OnResourceLoadComplete(control.browser, null, null, request, null, UrlRequestStatus.Success, 0);

            // No Authorization header is added, and the page stays on the signed-in result.
            Assert.Null(request.Headers["Authorization"]);
            Assert.Contains("Signed in as admin.", control.browser.Text);
        }

        [Fact]
        public void EmptyUrlShowsAnErrorWithoutThrowing()
        {
            Assert.StartsWith("Invalid URL", WebPage(Store.Nio("North gate", "")));
        }

        private static string WebPage(Item nio)
        {
            return WebView(nio).browser.Text;
        }

        /// <summary>The web view once its browser is created, as when the host shows it.</summary>
        private static RalveRoWorkSpaceViewItemUserControl WebView(Item nio)
        {
            RalveRoWorkSpaceViewItemPlugin plugin = Store.Init(EnvironmentType.SmartClient).ViewItemPlugins.OfType<RalveRoWorkSpaceViewItemPlugin>().Single();
            RalveRoWorkSpaceViewItemUserControl control = (RalveRoWorkSpaceViewItemUserControl)plugin.GenerateViewItemManager().GenerateViewItemUserControl();
            Assert.Contains(nio.Name, control.Controls.Cast<System.Windows.Forms.Control>().Select(c => c.Text));
            // Reading Handle creates the control's window, and with it the browser, as showing the
            // control would.
            Assert.NotEqual(IntPtr.Zero, control.browser.Handle);
            return control;
        }

        /// <summary>The radar stand-in, user "admin" and password "secret", on a free loopback port.</summary>
        public class Radar : IDisposable
        {
            private readonly Process _process;

            public Radar()
            {
                // Port 0 lets the system pick a free loopback port. The probe only learns its
                // number and stops before the radar binds it.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // Runs Radar.exe under mono from the test output folder. Its arguments are the URL
                // ending in a slash, the user and the password.
                _process = Process.Start(new ProcessStartInfo("mono", "Radar.exe " + Url + "/ admin secret")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
                });
                // ReadLine blocks until the radar prints its first line, so no test starts before
                // the radar is listening.
                Assert.StartsWith("Radar listening", _process.StandardOutput.ReadLine());
            }

            public string Url { get; private set; }

            public void Dispose()
            {
                // xUnit calls this once, after the last test of the class.
                _process.Kill();
            }
        }
    }
}
