// Stand-in for the radar NIO's web page (a device): a login page, a Basic sign-in that sets a
// session cookie, and the radar page for a signed-in session. It listens on loopback only.
// Usage: Radar.exe <prefix, e.g. http://127.0.0.1:8081/> <user> <password>
using System;
using System.Net;
using System.Text;

namespace Radar
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3 || !(args[0].StartsWith("http://127.0.0.1:") || args[0].StartsWith("http://localhost:")))
            {
                Console.Error.WriteLine("usage: Radar.exe http://127.0.0.1:<port>/ <user> <password>");
                return 2;
            }
            string user = args[1];
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + args[2]));
            string session = Guid.NewGuid().ToString("N");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Radar listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string path = request.RawUrl.Split('?')[0];
                while (path.Contains("//"))
                {
                    path = path.Replace("//", "/");
                }
                int status = 200;
                string body;
                if (path == "/login.html")
                {
                    body = "<html><body><h1>Radar NIO</h1><form action=\"/api/auth/login\">User <input name=\"user\"> Password <input name=\"password\" type=\"password\"></form></body></html>";
                }
                else if (path == "/api/auth/login" && request.Headers["Authorization"] == expected)
                {
                    context.Response.SetCookie(new Cookie("session", session, "/"));
                    body = "signed in";
                }
                else if (path == "/api/auth/login")
                {
                    status = 401;
                    body = "wrong user or password";
                }
                else if (path == "/" && request.Cookies["session"]?.Value == session)
                {
                    body = "<html><body><h1>Radar NIO</h1><p>Signed in as " + user + ". Accept-Language: " + request.Headers["Accept-Language"] + "</p></body></html>";
                }
                else if (path == "/")
                {
                    status = 401;
                    body = "not signed in";
                }
                else
                {
                    status = 404;
                    body = "not found";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
