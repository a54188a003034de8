using System;
using System.Configuration;
using System.Net;
using System.Threading;
using valvivex.CareMap.Core;
using valvivex.CareMap.Proxy.Client;

namespace valvivex.CareMap
{
    public static class Program
    {
        /// <summary>
        /// Starts the worker that posts answers back to the portal and the HTTP listener on the
        /// prefixes given (default https://+:Port/), until Enter (or kill when stdin is redirected).
        /// </summary>
        public static int Main(string[] args)
        {
            DependencyService.Set<IConfiguration, FileConfiguration>();

            // Only against the loopback stand-ins, whose certificate is self-made.
            if (string.Equals(ConfigurationManager.AppSettings["AcceptAnyServerCertificate"], "true", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
            }

            var prefixes = args.Length > 0 ? args : new[] { $"https://+:{DependencyService.Get<IConfiguration>().GetPort()}/" };

            // The worker first: it configures logging.
            var worker = new CareMapWorkerListener();
            worker.Start();

            var listener = new CareMapHttpListener { OnError = ex => Console.Error.WriteLine(ex.Message) };
            try
            {
                listener.Start(prefixes);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                worker.Stop();
                return 1;
            }

            Console.WriteLine("Listening on " + string.Join(" ", prefixes));
            if (!Console.IsInputRedirected)
            {
                Console.WriteLine("Press Enter to stop.");
                Console.ReadLine();
            }
            else
            {
                Thread.Sleep(Timeout.Infinite);
            }

            listener.Stop();
            worker.Stop();
            return 0;
        }
    }
}
