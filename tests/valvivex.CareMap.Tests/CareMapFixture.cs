using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using Xunit;

namespace valvivex.CareMap.Tests
{
    /// <summary>
    /// The stand-in (http 8000, https 8443) and two running services as users start them: the shipped
    /// config (live, port 16565) and a copy with Environment=development (port 16566). Stores and
    /// AppData live in a temporary folder; the LocalMachine certificates a start adds are removed.
    /// </summary>
    public sealed class CareMapFixture : IDisposable
    {
        public const int Live = 16565, Development = 16566;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "caremap-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The first line the live service writes to standard output.
        /// </summary>
        public readonly string ListeningLine;
        private readonly HttpClient http = new HttpClient();
        public readonly HttpListener StandIn;
        private readonly List<Process> services = new List<Process>();
        /// <summary>
        /// Thumbprints of the VALVIVEX-CAREMAP certificates present before the services start.
        /// </summary>
        private readonly string[] machineCertificates;

        public CareMapFixture()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
            // No MONO_IOMAP here: FileConfiguration's backslash path stays one directory name inside
            // Dir, the same for the services and for this process, as every reader goes through it.
            Environment.SetEnvironmentVariable("AppData", Path.Combine(Dir, "appdata"));
            // Registers FileConfiguration as the proxy client's IConfiguration in this process.
            valvivex.CareMap.Proxy.Client.DependencyService.Set<valvivex.CareMap.Proxy.Client.IConfiguration, valvivex.CareMap.Proxy.Client.FileConfiguration>();
            AddCertificate("RSSMRA80A01H501U", "doc");
            machineCertificates = CareMapMachineCertificates().Select(c => c.Thumbprint).ToArray();
            StandIn = Services.Program.Start("http://127.0.0.1:8000/", "https://127.0.0.1:8443/");

            var bin = AppDomain.CurrentDomain.BaseDirectory;
            // ReadLine blocks until the service prints its first line, which serves as the signal
            // that it has started.
            ListeningLine = StartService(bin, $"http://127.0.0.1:{Live}/").StandardOutput.ReadLine();

            var development = Directory.CreateDirectory(Path.Combine(Dir, "development")).FullName;
            // The exe* pattern also copies the config file, which the edited copy then overwrites.
            foreach (var file in Directory.GetFiles(bin, "*.dll").Concat(Directory.GetFiles(bin, "valvivex.CareMap.exe*")))
                File.Copy(file, Path.Combine(development, Path.GetFileName(file)));
            var config = XDocument.Load(Path.Combine(bin, "valvivex.CareMap.exe.config"));
            // Single throws unless exactly one Environment key exists.
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "Environment").SetAttributeValue("value", "development");
            config.Save(Path.Combine(development, "valvivex.CareMap.exe.config"));
            StartService(development, $"http://127.0.0.1:{Development}/").StandardOutput.ReadLine();
        }

        public Process StartService(string directory, string prefix)
        {
            // The prefix is the service's only argument. Output is redirected so the fixture can
            // read the first line.
            var process = Process.Start(new ProcessStartInfo("mono", "valvivex.CareMap.exe " + prefix)
            {
                WorkingDirectory = directory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            services.Add(process);
            return process;
        }

        /// <summary>
        /// A self-made smart-card certificate for the fiscal code, key included, in CurrentUser\My. Mono's store
        /// loses the key of about one generated key in thirty: such a certificate is taken out and made again.
        /// </summary>
        public void AddCertificate(string cf, string name)
        {
            for (var keyKept = false; !keyKept; )
            {
                // Creates a 30-day self-signed RSA 2048 certificate whose serialNumber is TINIT-
                // plus the fiscal code, with digitalSignature and nonRepudiation usage. It exports
                // DER and a 3DES/SHA1 PFX with password pw, then adds the certificate and imports
                // its key with certmgr. The -e flag stops bash at the first failing command.
                Run("bash", "-ec \"" +
                    $"openssl req -x509 -newkey rsa:2048 -nodes -keyout {name}.key -out {name}.pem -days 30 -subj /C=IT/serialNumber=TINIT-{cf}/CN={cf}/O={name} -addext keyUsage=digitalSignature,nonRepudiation; " +
                    $"openssl x509 -in {name}.pem -outform DER -out {name}.cer; " +
                    $"openssl pkcs12 -export -in {name}.pem -inkey {name}.key -out {name}.pfx -passout pass:pw -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1; " +
                    $"certmgr -add -c My {name}.cer; certmgr -importKey -c -p pw My {name}.pfx\"");
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadWrite);
                // Finds the added certificate by the thumbprint of the DER file just written in
                // Dir.
                var added = store.Certificates.Find(X509FindType.FindByThumbprint, new X509Certificate2(Path.Combine(Dir, name + ".cer")).Thumbprint, false)[0];
                keyKept = added.HasPrivateKey;
                // If the key is missing, the entry is removed and the loop generates a new pair.
                if (!keyKept)
                    store.Remove(added);
                store.Close();
            }
        }

        public void Run(string file, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments) { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Stdout is read asynchronously while stderr is read to the end, so neither pipe fills
            // up and blocks the process. The assert message carries both outputs.
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, output.Result + error);
        }

        public static List<X509Certificate2> CareMapMachineCertificates()
        {
            var found = new List<X509Certificate2>();
            foreach (var name in new[] { StoreName.Root, StoreName.My })
            {
                var store = new X509Store(name, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                // Only certificates whose issuer is exactly CN=VALVIVEX-CAREMAP count, taken from
                // Root and My of LocalMachine.
                found.AddRange(store.Certificates.Cast<X509Certificate2>().Where(c => c.Issuer == "CN=VALVIVEX-CAREMAP"));
                store.Close();
            }
            return found;
        }

        public async Task<Answer> Send(int port, string query, string body, string method = "POST", params string[] headers)
        {
            var request = new HttpRequestMessage(new HttpMethod(method), $"http://127.0.0.1:{port}/{query}");
            if (body != null)
                request.Content = new StringContent(body, Encoding.UTF8);
            // headers holds name and value in alternating pairs; an odd count throws on the
            // missing value.
            for (var i = 0; i < headers.Length; i += 2)
                request.Headers.Add(headers[i], headers[i + 1]);
            var response = await http.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            // An empty body becomes an empty dictionary. Fields that are present are cast to
            // string, and absent ones stay null.
            var json = text.Length == 0 ? new Dictionary<string, object>() : new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(text);
            return new Answer
            {
                Response = response,
                Text = text,
                XmlData = json.TryGetValue("xmlData", out var xml) ? (string)xml : null,
                RequestId = json.TryGetValue("requestId", out var id) ? (string)id : null,
                IsDownload = json.TryGetValue("isDownload", out var download) ? (string)download : null
            };
        }

        /// <summary>The xmlResponse texts the portal stand-in received for the demand, waiting up to 15 s for one.</summary>
        public async Task<string[]> Answers(string demandId, bool wait = true)
        {
            // Makes up to 31 requests with 30 pauses of 500 ms, about 15 s in all. With wait
            // false, the first reply is returned even if it is empty.
            for (var i = 0; ; i++)
            {
                var answers = XElement.Parse(await http.GetStringAsync("http://127.0.0.1:8000/answers/" + demandId)).Elements().Select(a => a.Value).ToArray();
                if (answers.Length > 0 || !wait || i == 30)
                    return answers;
                await Task.Delay(500);
            }
        }

        public Task StoreDemand(string demandId, string text) => http.PostAsync("http://127.0.0.1:8000/demands/" + demandId, new StringContent(text));

        public void Dispose()
        {
            foreach (var process in services.Where(p => !p.HasExited))
                process.Kill();
            StandIn.Close();
            foreach (var certificate in CareMapMachineCertificates().Where(c => !machineCertificates.Contains(c.Thumbprint)))
            {
                // A self-signed certificate (subject equal to issuer) is removed from Root, and
                // any other from My.
                var store = new X509Store(certificate.Subject == certificate.Issuer ? StoreName.Root : StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                store.Remove(certificate);
                store.Close();
            }
            Directory.Delete(Dir, true);
        }
    }

    public class Answer
    {
        public HttpResponseMessage Response;
        public string Text, XmlData, RequestId, IsDownload;
    }

    /// <summary>
    /// Shares one fixture, and so one pair of running services, across all classes in the CareMap
    /// collection.
    /// </summary>
    [CollectionDefinition("CareMap")]
    public class CareMapCollection : ICollectionFixture<CareMapFixture>
    {
    }
}
