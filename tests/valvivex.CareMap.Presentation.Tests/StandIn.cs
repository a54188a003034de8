using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using valvivex.CareMap.Presentation;
using Xunit;

namespace valvivex.CareMap.Presentation.Tests
{
    /// <summary>
    /// The HealthPlatform stand-in on a free 127.0.0.1 port, a private credential store
    /// (XDG_CONFIG_HOME) and signature checking against the placeholder certificate.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly HttpListener listener;
        /// <summary>
        /// Read before the constructor overwrites it, so Dispose can put the caller's value back.
        /// </summary>
        private readonly string xdgConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "caremap-tests-" + Guid.NewGuid().ToString("N"));

        public StandIn()
        {
            Prefix = FreePrefix();
            listener = Services.Program.Start(Prefix);

            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            var certificate = Path.Combine(folder, "HSSign.cer");
            File.WriteAllBytes(certificate, HSSignCertificate.Get().RawData);
            Environment.SetEnvironmentVariable("HEALTHPLATFORM_SIGN_CERTIFICATE", certificate);
        }

        public string Prefix { get; }

        /// <summary>A 127.0.0.1 prefix on a port nothing listens on.</summary>
        public static string FreePrefix()
        {
            // Port 0 lets the system choose a free port. The socket is stopped right away so the
            // caller can start its own listener on that port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var prefix = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
            socket.Stop();
            return prefix;
        }

        public Configuration Configuration(string serviceUrl = "hes/VALVIVEXService.asmx")
        {
            return new Configuration
            {
                ["restServiceURL"] = Prefix,
                ["serviceUrl"] = serviceUrl == null ? null : Prefix + serviceUrl,
                ["portalUrl"] = "http://127.0.0.1/portal"
            };
        }

        public void Dispose()
        {
            listener.Stop();
            Environment.SetEnvironmentVariable("HEALTHPLATFORM_SIGN_CERTIFICATE", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdgConfigHome);
            Directory.Delete(folder, true);
        }
    }

    /// <summary>The caller's configuration, read from a dictionary.</summary>
    public class Configuration : Dictionary<string, string>, IConfiguration
    {
        public string Get(string key) => TryGetValue(key, out var value) ? value : null;

        /// <summary>
        /// For a missing key, Convert.ChangeType of null returns null for reference types and
        /// throws for value types.
        /// </summary>
        public T Get<T>(string key) => (T)Convert.ChangeType(Get(key), typeof(T));

        public string Set(string configuration) => throw new NotSupportedException();
    }

    /// <summary>
    /// xUnit builds a single StandIn for all classes in this collection and runs them one after
    /// another, which the process-wide environment variables require.
    /// </summary>
    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandIn>
    {
    }
}
