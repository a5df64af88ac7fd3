/*
 * Handles the requests of an embedded Chromium browser so that it logs in to a configured host
 * with HTTP Basic credentials. The login runs across two callbacks that share the stored user
 * name, password and base URL. When a page whose URL contains /login.html finishes loading,
 * OnResourceLoadComplete sends the browser to /api/auth/login. OnBeforeResourceLoad sees that
 * request, matches it to the configured host through IsOwnLogin and adds the Authorization header.
 * When that request completes, OnResourceLoadComplete loads the site root. Every request also gets
 * an Accept-Language header, and the other callbacks either keep CEF's default behavior or refuse
 * the request.
 */
using System;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using CefSharp;

namespace RalveRo.Client
{
    internal class SpotterIRequestHandler : IRequestHandler
    {
        private string _userName;
        private string _password;
        private string _url;

        /// <summary>
        /// Exposed for the owning code to read and set; the constructor starts it at false and none
        /// of the request callbacks touch it.
        /// </summary>
        private bool _shouldThisCloseChevron;

        public bool ShouldThisCloseChevron
        {
            get { return _shouldThisCloseChevron; }
            set { _shouldThisCloseChevron = value; }
        }

        /// <summary>
        /// The url is the configured base address. IsOwnLogin compares only its authority (host and
        /// port), and OnResourceLoadComplete reads its last character, so it must be a non-empty
        /// absolute URI.
        /// </summary>
        public SpotterIRequestHandler(string userName, string password, string url)
        {
            _userName = userName;
            _password = password;
            _url = url;
            _shouldThisCloseChevron = false;
        }



        /// <summary>
        /// Returning false supplies no credentials through CEF's challenge callback; credentials go
        /// out only as the Basic header added in OnBeforeResourceLoad.
        /// </summary>
        public bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, IFrame frame, bool isProxy, string host, Int32 port, string realm, string scheme,
            IAuthCallback callback)
        {
            // we return false here . CEF handles the default handling for this method call.
            callback.Dispose();

            return false;
        }

        public IResponseFilter GetResourceResponseFilter(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return null;
        }

        public bool OnBeforeBrowse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request,
            bool isRedirect)
        {
            return false;
        }

        /// <summary>
        /// Runs before each resource request. Both branches take the request's header collection,
        /// change it and assign it back, because the edits reach the request only when the Headers
        /// property is set again.
        /// </summary>
        public CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {

            if (IsOwnLogin(request))
            {
                NameValueCollection headers = request.Headers;
                // Basic scheme: the user and password are joined by a colon and then Base64
                // encoded, so user a and password b become a:b, sent as Basic YTpi.
                string login = _userName + ":" + _password;
                login = Convert.ToBase64String(Encoding.Default.GetBytes(login));
                headers["Authorization"] = "Basic " + login;
                headers.Add("Accept-Language", "da");
                // The login call is always sent as GET, whatever method the page used.
                request.Method = "GET";
                request.Headers = headers;
            }
            else
            {
                NameValueCollection headers = request.Headers;
                headers.Add("Accept-Language", "da");
                request.Headers = headers;
            }

            return CefReturnValue.Continue;

        }

        /// <summary>
        /// Only a login call to the configured radar's own host gets the credentials and leads on
        /// to the site root.
        /// </summary>
        private bool IsOwnLogin(IRequest request)
        {
            // Both tests are needed, because the path test alone would also match a login call to
            // another host. The Uri constructor throws if either URL is not an absolute URI.
            return request.Url.Contains("/api/auth/login") && new Uri(request.Url).Authority == new Uri(_url).Authority;
        }

        /// <summary>
        /// The callback is released and false is returned, so CEF cancels the request instead of
        /// going on with the rejected certificate.
        /// </summary>
        public bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo,
            IRequestCallback callback)
        {
            callback.Dispose();

            return false;
        }

        /// <summary>
        /// The explicit interface member only forwards to the protected virtual method, so a
        /// derived handler can change how URLs opened from a tab are treated; false keeps CEF's
        /// default.
        /// </summary>
        bool IRequestHandler.OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
        {
            return OnOpenUrlFromTab(browserControl, browser, frame, targetUrl, targetDisposition, userGesture);
        }

        protected virtual bool OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
        {
            return false;
        }

        public void OnPluginCrashed(IWebBrowser browserControl, IBrowser browser, string pluginPath)
        {
        }

        public bool OnProtocolExecution(IWebBrowser browserControl, IBrowser browser, string url)
        {
            // Only URLs starting with mailto may go to the operating system's protocol handler;
            // every other external scheme is refused.
            return url.StartsWith("mailto");
        }

      


        public bool OnQuotaRequest(IWebBrowser browserControl, IBrowser browser, string originUrl, Int64 newSize, IRequestCallback callback)
        {
            // The callback is released and false is returned, so no extra storage quota is
            // granted.
            callback.Dispose();
            return false;
        }

        public void OnRenderProcessTerminated(IWebBrowser browserControl, IBrowser browser, CefTerminationStatus status)
        {
        }

        public void OnRenderViewReady(IWebBrowser browserControl, IBrowser browser)
        {
        }

        /// <summary>
        /// Completes the two-step login that OnBeforeResourceLoad takes part in. The own-login case
        /// is checked first and returns, so a finished login never falls through to the login-page
        /// check.
        /// </summary>
        public void OnResourceLoadComplete(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response,
            UrlRequestStatus status, Int64 receivedContentLength)
        {

            if (IsOwnLogin(request))
            {
                browserControl.Load(request.Url.Replace("/api/auth/login", ""));
                return;
            }

            // Any URL that contains /login.html triggers the jump to the login API, on any host.
            if (request.Url.Contains("/login.html"))
            {
                
                // The slash test reads the configured base URL, but the replacement is applied to
                // the URL of the loaded request.
                if (_url[_url.Length - 1] == '/')
                {

                    browserControl.Load(request.Url.Replace("/login.html", "") + "api/auth/login");
                }
                else
                {
                    browserControl.Load(request.Url.Replace("/login.html", "") + "/api/auth/login");
                }

            }

        }

        public void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, ref string newUrl)
        {
        }

        public bool OnResourceResponse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return false;
        }

        public bool OnSelectClientCertificate(IWebBrowser browserControl, IBrowser browser, bool isProxy, string host, int port,
            X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
        {
            // Returning true promises a selection: the request goes on without a certificate.
            callback.Select(null);
            return true;
        }

        public void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response, ref string newUrl)
        {
        }

        /// <summary>
        /// Cookies may be read and stored for every request, with no filter by host.
        /// </summary>
        public bool CanGetCookies(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request)
        {
            return true;
        }

        public bool CanSetCookie(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, Cookie cookie)
        {
            return true;
        }
        /// <summary>
        /// Built once, when the class is first used, from the CefSharp version properties, in the
        /// form Chromium: x, CEF: y, CefSharp: z.
        /// </summary>
        public static readonly string VersionNumberString = string.Format("Chromium: {0}, CEF: {1}, CefSharp: {2}",
            Cef.ChromiumVersion,
            Cef.CefVersion,
            Cef.CefSharpVersion);
    }
}
