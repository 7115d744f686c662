// Base of the stand-in servers (S3, static map, elevation): an HTTP server on 127.0.0.1 at a free
// port, answering each request on a worker thread until it is disposed.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
    public abstract class LoopbackServer : IDisposable
    {
        readonly HttpListener LISTENER = new HttpListener();
        readonly Thread WORKER;

        /// <summary>Address of the server, e.g. http://127.0.0.1:40123 (no trailing slash).</summary>
        public string Url { get; }

        protected LoopbackServer()
        {
            // HttpListener takes no port 0, so a free port is taken from the system first.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            LISTENER.Prefixes.Add(Url + "/");
            LISTENER.Start();
            WORKER = new Thread(LOOP) { IsBackground = true };
            WORKER.Start();
        }

        void LOOP()
        {
            while (LISTENER.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = LISTENER.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { Handle(ctx.Request, ctx.Response); }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(GetType().Name + ": " + e.Message);
                        try { ctx.Response.StatusCode = 500; } catch (Exception) { }
                    }
                    finally { try { ctx.Response.Close(); } catch (Exception) { } }
                });
            }
        }

        /// <summary>Answers one request; the response is closed afterwards.</summary>
        protected abstract void Handle(HttpListenerRequest req, HttpListenerResponse res);

        protected static void Send(HttpListenerResponse res, int status, string contentType, byte[] body)
        {
            res.StatusCode = status;
            if (contentType != null) res.ContentType = contentType;
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            try { LISTENER.Stop(); LISTENER.Close(); } catch (Exception) { }
        }
    }
}
