// STAND-IN, not part of the product. Stands in for remote servers that cannot be reached here:
// the CareMap portal's RegionCommunication.asmx (GetRegionDemand, FinalizeAnswer), the Puglia SIST
// PDD endpoints (/sist/asl<xx>/<Service>) and the Lombardy SISS endpoints (http://127.0.0.1:8000/<op>)
// used by 002, and the HealthPlatform services used by 003. Every answer is built from the request
// (stored demands, recorded answers, echoed operations); nothing is canned.
// https prefixes are served with standin.pfx (self-made CN=127.0.0.1, password "standin").
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Mono.Security.Interface;

namespace Services
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefixes = args.Length > 0 ? args : new[] { "http://127.0.0.1:8000/", "https://127.0.0.1:8443/" };
            Start(prefixes);
            Console.WriteLine("Listening on " + string.Join(" ", prefixes));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts serving the prefixes on a background thread and returns the listener; Stop() ends it.
        /// </summary>
        public static HttpListener Start(params string[] prefixes)
        {
            // On Mono only a listener made by MonoTlsProviderFactory serves https; it serves http too.
            var listener = prefixes.Any(p => p.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                ? MonoTlsProviderFactory.CreateHttpListener(new X509Certificate2(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin.pfx"), "standin", X509KeyStorageFlags.Exportable))
                : new HttpListener();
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
