// Stand-in for the maker's web server, which can't be had here: serves a folder over HTTP on
// 127.0.0.1. GET of a folder lists its file names one a line (the single line "ロ" when it is
// missing or holds none), GET of a file sends it, PUT stores one (making folders), DELETE removes
// one; a missing file answers 404.
// Start: WebServer.exe <folder> <port>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace webstub
{
    public class WebServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly string root;

        public WebServer(string root, int port)
        {
            this.root = Path.GetFullPath(root);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try { serve(listener.GetContext()); }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void serve(HttpListenerContext c)
        {
            string method = c.Request.HttpMethod;
            string path = Path.Combine(root, Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/'));
            byte[] body = new byte[0];
            if (method == "PUT")
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream fs = File.Create(path))
                    c.Request.InputStream.CopyTo(fs);
            }
            else if (method == "GET" && (path.EndsWith("/") || Directory.Exists(path)))
            {
                string[] names = Directory.Exists(path) ? Directory.GetFiles(path).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
                body = Encoding.UTF8.GetBytes(names.Length == 0 ? "ロ" : string.Join("\n", names));
            }
            else if (!File.Exists(path))
                c.Response.StatusCode = 404;
            else if (method == "GET")
                body = File.ReadAllBytes(path);
            else if (method == "DELETE")
                File.Delete(path);
            else
                c.Response.StatusCode = 405;
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }

        static void Main(string[] args)
        {
            new WebServer(args[0], int.Parse(args[1])).Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
