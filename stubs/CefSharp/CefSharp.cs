// Stand-in for CefSharp (the embedded Chromium browser, a renderer): the types that RalveRo's
// request handler names, with the members that anything calls. Not the real browser.
using System;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;

namespace CefSharp
{
    public interface IWebBrowser
    {
        void Load(string url);
    }

    public interface IRequest
    {
        string Url { get; }
        string Method { get; set; }
        NameValueCollection Headers { get; set; }
    }

    public interface IRequestHandler
    {
        CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);
        bool OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture);
        void OnResourceLoadComplete(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength);
    }

    public interface IBrowser { }

    public interface IFrame { }

    public interface IResponse { }

    public interface IResponseFilter { }

    public interface ISslInfo { }

    public interface ISelectClientCertificateCallback
    {
        void Select(X509Certificate2 certificate);
    }

    public interface IAuthCallback : IDisposable { }

    public interface IRequestCallback : IDisposable { }

    public class Cookie { }

    public enum CefReturnValue { Continue }

    public enum UrlRequestStatus { Success, Failed }

    public enum CefErrorCode { }

    public enum WindowOpenDisposition { }

    public enum CefTerminationStatus { }

    public static class Cef
    {
        /// <summary>
        /// These are fixed text in this stub. CefSharp reports the actual versions.
        /// </summary>
        public static string ChromiumVersion { get { return "stand-in"; } }
        public static string CefVersion { get { return "stand-in"; } }
        public static string CefSharpVersion { get { return "stand-in"; } }

        /// <summary>
        /// This is empty in this stub. CefSharp's Shutdown shuts CEF down.
        /// </summary>
        public static void Shutdown()
        {
        }
    }
}
