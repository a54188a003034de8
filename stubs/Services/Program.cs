// STAND-IN, not part of the product. Stands in for remote servers that cannot be reached here.
// Every answer is built from the request; nothing is canned.
using System;
using System.Net;
using System.Threading;

namespace Services
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefixes = args.Length > 0 ? args : new[] { "http://127.0.0.1:8000/" };
            Start(prefixes);
            Console.WriteLine("Listening on " + string.Join(" ", prefixes));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts serving the prefixes on a background thread and returns the listener; Stop() ends it.
        /// </summary>
        public static HttpListener Start(params string[] prefixes)
        {
            var listener = new HttpListener();
            foreach (var prefix in prefixes)
                listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            try
            {
                if (!HealthPlatform.Handle(context) && !Regions.Handle(context))
                    context.Response.StatusCode = 404;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }
    }
}
