// Stand-in for the outside web APIs that the project's code calls (loyalty, messaging, e-invoice,
// O Locker, logs, payment, SMS...). One HttpListener on 127.0.0.1; each outside API is one
// IApiHandler file in this folder, found by reflection, keeping its state in memory and answering
// from the request. `mono ApiServer.exe [port]` serves until killed; tests call Server.Start().
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace ApiServer
{
    /// <summary>One outside API: answers the requests it knows and returns false for the others.</summary>
    public interface IApiHandler
    {
        bool Handle(HttpListenerContext context, string body);
    }

    public sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly List<IApiHandler> Handlers;
        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public Server(int port)
        {
            Port = port;
            Handlers = typeof(Server).Assembly.GetTypes()
                .Where(t => typeof(IApiHandler).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract)
                .OrderBy(t => t.Name)
                .Select(t => (IApiHandler)Activator.CreateInstance(t)).ToList();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Starts a server on a free port of 127.0.0.1.</summary>
        public static Server Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new Server(port);
        }

        public T Handler<T>() where T : IApiHandler => Handlers.OfType<T>().First();

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? Encoding.UTF8))
                    body = reader.ReadToEnd();
                if (!Handlers.Any(h => h.Handle(context, body)))
                    Reply(context, "no handler for " + context.Request.Url.AbsolutePath, 404, "text/plain");
            }
            catch (Exception ex)
            {
                try { Reply(context, ex.Message, 500, "text/plain"); } catch (Exception) { }
            }
        }

        public static void Reply(HttpListenerContext context, string text, int status = 200, string contentType = "application/json")
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The values of a form body or query string.</summary>
        public static NameValueCollection Form(string text) => HttpUtility.ParseQueryString(text ?? "");

        public void Dispose() => listener.Close();

        static void Main(string[] args)
        {
            using (var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8085))
            {
                Console.WriteLine("ApiServer listening on " + server.BaseUrl);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
