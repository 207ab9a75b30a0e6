// Stand-in for the game backend: not the real server. A small HTTP server on localhost that serves the
// game config from configs.json and the player's gold and cards from player.json, beside the program,
// and answers any other path with a 404 and an errorMessage body.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameBackend
{
    public sealed class GameBackendServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public GameBackendServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://localhost:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The address to point the game at, ending in a slash.</summary>
        public string Url { get; }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string body, path = context.Request.Url.AbsolutePath;
                string file = path == "/game/configs/all" ? "configs.json" : path == "/player/data" ? "player.json" : null;
                if (file != null)
                {
                    body = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameBackend", file));
                }
                else
                {
                    context.Response.StatusCode = 404;
                    body = "{\"errorMessage\":\"No such path: " + path + "\"}";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
