using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Org.BouncyCastle.Cms;
using valvivex.CareMap.Core;
using valvivex.CareMap.Core.Client;
using valvivex.CareMap.Core.Client.Security.SSLCertificate;
using valvivex.CareMap.Proxy.Client;
using Xunit;

namespace valvivex.CareMap.Tests
{
    [Collection("CareMap")]
    public class CareMapTests
    {
        private const string Cf = "RSSMRA80A01H501U";
        private const string Siss = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><GCI.verificaConsenso><cf>" + Cf + "</cf>{0}</GCI.verificaConsenso></s:Body></s:Envelope>";
        private readonly CareMapFixture fixture;

        public CareMapTests(CareMapFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Start_prints_prefixes_and_logs_a_failed_start_exits_with_1()
        {
            Assert.Equal($"Listening on http://127.0.0.1:{CareMapFixture.Live}/", fixture.ListeningLine);
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(fixture.Dir, "VALVIVEX", "valvivex.CareMap", "logs")));

            var failed = fixture.StartService(AppDomain.CurrentDomain.BaseDirectory, "https://127.0.0.1:16567/");
            Assert.True(failed.WaitForExit(60000));
            Assert.Equal(1, failed.ExitCode);
            Assert.Contains("http://127.0.0.1:<port>/", failed.StandardError.ReadToEnd());
        }

        [Fact]
        public void Local_ca_and_tls_certificate_are_in_the_machine_stores_once()
        {
            var certificates = CareMapFixture.CareMapMachineCertificates();
            Assert.Single(certificates, c => c.Subject == "CN=VALVIVEX-CAREMAP");
            Assert.Single(certificates, c => c.Subject == "CN=127.0.0.1");
        }

        [Fact]
        public async Task Version_check()
        {
            var answer = await fixture.Send(CareMapFixture.Live, "", "VersionCheck");
            Assert.Equal("0", answer.Response.ReasonPhrase);
            Assert.Equal("{ \"xmlData\": \"1.0.0.0\", \"requestId\": \"\", \"isDownload\": \"\" }", answer.Text);
        }

        [Fact]
        public async Task Cors_preflight()
        {
            var answer = await fixture.Send(CareMapFixture.Live, "", null, "OPTIONS");
            Assert.Equal(200, (int)answer.Response.StatusCode);
            Assert.Equal("", answer.Text);
            Assert.Equal("OPTIONS, GET, HEAD, POST", string.Join(", ", answer.Response.Content.Headers.Allow));
            Assert.Equal("*", answer.Response.Headers.GetValues("Access-Control-Allow-Origin").Single());
            Assert.Equal("POST, GET, OPTIONS", answer.Response.Headers.GetValues("Access-Control-Allow-Methods").Single());
            Assert.Contains("codicefiscalemedico", answer.Response.Headers.GetValues("Access-Control-Expose-Headers").Single());
        }

        [Fact]
        public async Task Cades_signature_of_a_document()
        {
            var document = Encoding.UTF8.GetBytes("referto");
            var answer = await fixture.Send(CareMapFixture.Live, "?operatorId=" + Cf,
                $"<signDocument><document>{Convert.ToBase64String(document)}</document><signType>cades</signType></signDocument>");

            Assert.Equal("0", answer.Response.ReasonPhrase);
            var signed = new CmsSignedData(Convert.FromBase64String(answer.XmlData.Replace("<signDocumentResponse><document>", "").Replace("</document></signDocumentResponse>", "")));
            var content = new MemoryStream();
            signed.SignedContent.Write(content);
            Assert.Equal(document, content.ToArray());
            var signer = signed.GetSignerInfos().GetSigners().Cast<SignerInformation>().Single();
            var certificate = (Org.BouncyCastle.X509.X509Certificate)signed.GetCertificates("Collection").GetMatches(signer.SignerID).Cast<object>().Single();
            Assert.True(signer.Verify(certificate));
            Assert.Contains(Cf, certificate.SubjectDN.ToString());

            answer = await fixture.Send(CareMapFixture.Live, "?operatorId=" + Cf, "<signDocument><document>AA==</document><signType>pades</signType></signDocument>");
            Assert.Equal("<signDocumentResponse><document></document></signDocumentResponse>", answer.XmlData);
        }

        [Fact]
        public async Task Sist_relay_with_saml_and_auth_certificate()
        {
            var answer = await fixture.Send(CareMapFixture.Development, $"?region=16&siglaAsl=ba&operatorId={Cf}&requestId=601",
                "<addDocument xmlns=\"urn:test\"><doc>abc</doc></addDocument>", "POST", "saml", "true", "CodiceFiscaleMedico", Cf, "Ruolo", "MMG");

            Assert.Equal("<addDocumentResponse path=\"/sist/aslba/IDocumentService\" soapAction=\"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/addDocument\" samlAssertions=\"3\" xmlns=\"urn:test\"><doc>abc</doc></addDocumentResponse>", answer.XmlData);
            Assert.Equal(new[] { answer.XmlData }, await fixture.Answers("601"));
            Assert.Equal(new X509Certificate2(Path.Combine(fixture.Dir, "doc.cer")).SubjectName.Name, new FileConfiguration().GetAuthCertificate(Cf));

            // Unknown ASL (matched in lower case only): no processor takes it.
            answer = await fixture.Send(CareMapFixture.Development, $"?region=16&siglaAsl=BA&operatorId={Cf}", "<addDocument><doc>abc</doc></addDocument>");
            Assert.Equal(200, (int)answer.Response.StatusCode);
            Assert.Equal("", answer.Text);
        }

        [Fact]
        public async Task Siss_relay()
        {
            var answer = await fixture.Send(CareMapFixture.Live, "?region=03&requestId=701", string.Format(Siss, ""));
            Assert.Equal("701", answer.RequestId);
            Assert.Equal("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><GCI.verificaConsensoResponse path=\"/verificaConsenso\" soapAction=\"http://www.crs.lombardia.it/schemas/DCSanita/GCI/2007-01/verificaConsenso/\" samlAssertions=\"0\"><cf>" + Cf + "</cf></GCI.verificaConsensoResponse></s:Body></s:Envelope>", answer.XmlData);

            // Unknown service: no processor takes it.
            answer = await fixture.Send(CareMapFixture.Live, "?region=03", string.Format(Siss, "").Replace("GCI.verificaConsenso", "GCI.nonEsiste"));
            Assert.Equal(200, (int)answer.Response.StatusCode);
            Assert.Equal("", answer.Text);
        }

        [Fact]
        public async Task Demand_downloaded_from_the_portal()
        {
            await fixture.StoreDemand("801", string.Format(Siss, "<nota>è</nota>"));
            var answer = await fixture.Send(CareMapFixture.Live, "?isDownload=1&requestId=801&region=03", null, "GET");

            Assert.Equal("801", answer.RequestId);
            Assert.Equal("1", answer.IsDownload);
            Assert.Contains("<nota>è</nota></GCI.verificaConsensoResponse>", answer.XmlData);
        }

        [Fact]
        public async Task Region_answers_are_posted_back_to_the_portal()
        {
            var answer = await fixture.Send(CareMapFixture.Live, "?region=03&requestId=901", string.Format(Siss, ""));
            Assert.Equal(new[] { answer.XmlData }, await fixture.Answers("901"));
        }

        [Fact]
        public async Task Answers_are_posted_again_once_the_portal_is_back()
        {
            // A service that has already posted six answers (its worker re-queues a failed answer within
            // five attempts since the last post that went through); the portal (https 8443) goes down
            // for one post while the SISS relay (http 8000) stays up.
            const int port = 16568, waitingForPortal = 2000;
            fixture.StartService(AppDomain.CurrentDomain.BaseDirectory, $"http://127.0.0.1:{port}/").StandardOutput.ReadLine();
            for (var id = 1311; id <= 1316; id++)
            {
                var posted = await fixture.Send(port, $"?region=03&requestId={id}", string.Format(Siss, ""));
                Assert.Equal(new[] { posted.XmlData }, await fixture.Answers(id.ToString()));
            }
            fixture.StandIn.Prefixes.Remove("https://127.0.0.1:8443/");
            Answer missed;
            try
            {
                missed = await fixture.Send(port, "?region=03&requestId=1301", string.Format(Siss, ""));
                await Task.Delay(waitingForPortal);
                Assert.Empty(await fixture.Answers("1301", false));
            }
            finally
            {
                fixture.StandIn.Prefixes.Add("https://127.0.0.1:8443/");
            }
            Assert.Equal(new[] { missed.XmlData }, await fixture.Answers("1301"));
            var later = await fixture.Send(port, "?region=03&requestId=1302", string.Format(Siss, ""));
            Assert.Equal(new[] { later.XmlData }, await fixture.Answers("1302"));
        }

        [Fact]
        public async Task Stop_ends_the_listener_while_no_request_arrives()
        {
            const int port = 16569;
            var listener = new CareMapHttpListener();
            listener.Start($"http://127.0.0.1:{port}/");
            Assert.Equal("1.0.0.0", (await fixture.Send(port, "", "versioncheck")).XmlData);
            await Task.Delay(1000);
            listener.Stop();
            await Assert.ThrowsAsync<HttpRequestException>(() => fixture.Send(port, "", "versioncheck"));
        }

        [Fact]
        public async Task The_chosen_certificate_is_remembered_until_reset()
        {
            const string cf = "BNCLRD75B02F205Y";
            const string query = "?region=16&siglaAsl=le&operatorId=" + cf;
            fixture.AddCertificate(cf, "first");
            Assert.Equal(200, (int)(await fixture.Send(CareMapFixture.Development, query, "<getAgreements/>")).Response.StatusCode);

            // Two matching certificates would need the dialog: the remembered one is used instead.
            fixture.AddCertificate(cf, "second");
            var answer = await fixture.Send(CareMapFixture.Development, query, "<getAgreements/>");
            Assert.StartsWith("<getAgreementsResponse", answer.XmlData);

            new FileConfiguration().ResetCertificate(cf);
            answer = await fixture.Send(CareMapFixture.Development, query, "<getAgreements/>");
            Assert.Equal(500, (int)answer.Response.StatusCode);
        }

        [Fact]
        public void Saml_assertions_have_unqualified_attributes_and_true_instants_west_of_utc()
        {
            var tz = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "America/St_Johns");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var headers = new NameValueCollection { { "saml", "true" }, { "CodiceFiscaleMedico", Cf } };
                var envelope = XDocument.Parse(new SamlAssertionsBuilder().Create("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Header /><s:Body><getAgreements/></s:Body></s:Envelope>", "https://127.0.0.1:8443/sist/aslba/IGestoreConsensoService", "getAgreements", headers));
                var now = DateTimeOffset.UtcNow;
                Action<XElement, string, double, double> instant = (element, name, from, to) =>
                    Assert.InRange((DateTimeOffset.ParseExact((string)element.Attribute(name), new[] { "yyyy-MM-dd'T'HH:mm:ss.fffK", "yyyy-MM-dd'T'HH:mm:sszzz" }, CultureInfo.InvariantCulture, DateTimeStyles.None) - now).TotalMinutes, from, to);
                var assertions = envelope.Descendants(XName.Get("Assertion", "urn:oasis:names:tc:SAML:2.0:assertion")).ToList();
                Assert.Equal(new[] { "identity-assertion", "authorization-assertion", "applicative-assertion" }, assertions.Select(a => (string)a.Attribute("ID")));
                foreach (var assertion in assertions)
                {
                    Assert.Equal("2.0", (string)assertion.Attribute("Version"));
                    instant(assertion, "IssueInstant", -1, 1);
                    var conditions = assertion.Elements().Single(e => e.Name.LocalName == "Conditions");
                    instant(conditions, "NotBefore", -31, -29);
                    instant(conditions, "NotOnOrAfter", 0, 2);
                    assertion.Elements().Where(e => e.Name.LocalName == "AuthnStatement").ToList().ForEach(e => instant(e, "AuthnInstant", -1, 1));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Theory]
        [InlineData("/CN=VALVIVEX-CAREMAP-OLD", false)]
        [InlineData("/O=Test/CN=VALVIVEX-CAREMAP", true)]
        public void Ssl_certificate_is_found_by_its_whole_name(string subject, bool found)
        {
            fixture.Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout ssl.key -out ssl.pem -days 1 -subj " + subject);
            var certificate = new X509Certificate2(Path.Combine(fixture.Dir, "ssl.pem"));
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Add(certificate);
            try
            {
                Assert.Equal(found, new Windows10Certificate("", "").Validate());
            }
            finally
            {
                store.Remove(certificate);
                store.Close();
            }
        }

        [Theory]
        [InlineData("03", "", "GCI.verificaConsenso", "http://127.0.0.1:8000/verificaConsenso", "http://www.crs.lombardia.it/schemas/DCSanita/GCI/2007-01/verificaConsenso/")]
        [InlineData("03", "", "GPC.prendiInCarico", "http://127.0.0.1:8000/prendiInCarico", "http://www.crs.lombardia.it/schemas/GPC/2017-01/prendiInCarico")]
        [InlineData("16", "ba", "addDocument", "https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/IDocumentService", "http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/addDocument")]
        [InlineData(null, "ba", "getRuoliStruttureOperatore", "https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/AAAService", "urn:sist:pddsasl:bindings:1.0:AAAPortType#getRuoliStruttureOperatore")]
        [InlineData("16", "BA", "addDocument", null, null)]
        public void Registry_lookup_per_region(string region, string asl, string operation, string endpoint, string action)
        {
            var registry = new ServiceRegistry(region);
            Assert.Equal(endpoint != null, registry.Exist(asl, operation));
            Assert.Equal(Tuple.Create(endpoint, action), registry.Resolve(asl, operation));
        }

        [Fact]
        public async Task Processors_are_asked_in_order()
        {
            // VersionCheck before Options, SignClient before SIST.
            Assert.Equal("1.0.0.0", (await fixture.Send(CareMapFixture.Live, "?xml=versioncheck", null, "OPTIONS")).XmlData);
            var answer = await fixture.Send(CareMapFixture.Development, $"?region=16&siglaAsl=ba&operatorId={Cf}", "<getAgreements><signDocument/></getAgreements>");
            Assert.Equal("<signDocumentResponse><document></document></signDocumentResponse>", answer.XmlData);
        }

        [Fact]
        public async Task Certificate_not_selected_is_an_error_answer()
        {
            // No certificate for the operator: the choice needs the dialog, which Mono lacks (2000;
            // a cancelled dialog on Windows gives 1000).
            var answer = await fixture.Send(CareMapFixture.Live, "?operatorId=NOCERT00A01H501U", "<signDocument><document>AA==</document><signType>cades</signType></signDocument>");
            Assert.Equal(500, (int)answer.Response.StatusCode);
            Assert.Equal(Type.GetType("Mono.Runtime") != null ? "2000" : "1000", answer.Response.ReasonPhrase);
            Assert.StartsWith("<faultResponse><description>", answer.XmlData);
        }

        [Fact]
        public async Task Region_http_error_is_passed_back_and_not_queued()
        {
            var answer = await fixture.Send(CareMapFixture.Live, "?region=03&requestId=1101", string.Format(Siss, "<standInFault>rifiutato</standInFault>"));
            Assert.Equal(200, (int)answer.Response.StatusCode);
            Assert.Contains("<faultstring>rifiutato</faultstring>", answer.XmlData);

            await fixture.Send(CareMapFixture.Live, "?region=03&requestId=1102", string.Format(Siss, ""));
            Assert.NotEmpty(await fixture.Answers("1102"));
            Assert.Empty(await fixture.Answers("1101", false));
        }

        [Theory]
        [InlineData("?region=16&siglaAsl=ba", "not xml", "Data at the root level is invalid")]
        [InlineData("?isDownload=1&requestId=1201&region=03", null, "demand 1201 not stored")]
        [InlineData("?isDownload=1&requestId=abc&region=03", null, "")]
        public async Task Failures_outside_a_processor_still_get_an_answer(string query, string body, string description)
        {
            var answer = await fixture.Send(CareMapFixture.Live, query, body);
            Assert.Equal(500, (int)answer.Response.StatusCode);
            Assert.Equal("9999", answer.Response.ReasonPhrase);
            Assert.Contains(description, answer.XmlData);
            Assert.EndsWith("</description><code>UNHANDLED</code></faultResponse>", answer.XmlData);
        }
    }
}
