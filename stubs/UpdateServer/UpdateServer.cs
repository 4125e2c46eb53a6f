// Stand-in of the tools API that the add-in's update check asks (not the real server): an
// HttpListener on 127.0.0.1 that answers GET /api/v1/tools/<slug>/latest with the newest release
// in a folder (version from the file name, sha256 computed from the file) and serves the file.
// Usage: UpdateServer.exe FOLDER [PORT]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace UpdateServer
{
    public sealed class ReleaseServer : IDisposable
    {
        private static readonly Regex VersionInName = new Regex(@"\d+(\.\d+){1,3}");
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        public ReleaseServer(string folder, int port)
        {
            _folder = folder;
            Port = port;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; }
        /// <summary>How many times the latest release was asked for.</summary>
        public int LatestRequests => _latestRequests;
        private int _latestRequests;
        public string BaseUrl => "http://127.0.0.1:" + Port;

        /// <summary>A port that nothing listens on now.</summary>
        public static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Answer(ctx); }
                catch (Exception ex) { Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message)); }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string[] parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
            if (parts.Length == 5 && parts[0] == "api" && parts[1] == "v1" && parts[2] == "tools" && parts[4] == "latest")
            {
                Interlocked.Increment(ref _latestRequests);
                string newest = Directory.GetFiles(_folder)
                    .Where(f => VersionInName.IsMatch(Path.GetFileName(f)))
                    .OrderByDescending(f => Version.Parse(VersionInName.Match(Path.GetFileName(f)).Value))
                    .FirstOrDefault();
                string json = newest == null
                    ? "{\"available\":false}"
                    : "{\"available\":true,\"version\":\"" + VersionInName.Match(Path.GetFileName(newest)).Value +
                      "\",\"file\":\"" + Path.GetFileName(newest) +
                      "\",\"download_url\":\"" + BaseUrl + "/files/" + Uri.EscapeDataString(Path.GetFileName(newest)) +
                      "\",\"sha256\":\"" + Sha256(newest) + "\",\"notes\":\"Release " + Path.GetFileName(newest) + "\"}";
                Send(ctx, 200, "application/json", Encoding.UTF8.GetBytes(json));
                return;
            }
            if (parts.Length == 2 && parts[0] == "files")
            {
                string path = Path.Combine(_folder, Path.GetFileName(Uri.UnescapeDataString(parts[1])));
                if (File.Exists(path)) { Send(ctx, 200, "application/octet-stream", File.ReadAllBytes(path)); return; }
            }
            Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        }

        private static string Sha256(string path)
        {
            using (SHA256 sha = SHA256.Create())
            using (FileStream fs = File.OpenRead(path))
                return string.Concat(sha.ComputeHash(fs).Select(b => b.ToString("x2")));
        }

        private static void Send(HttpListenerContext ctx, int status, string type, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        public void Dispose() => _listener.Close();

        public static void Main(string[] args)
        {
            int port = args.Length > 1 ? int.Parse(args[1]) : FreePort();
            using (var server = new ReleaseServer(args[0], port))
            {
                Console.WriteLine("Update server on " + server.BaseUrl + " serving " + args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
