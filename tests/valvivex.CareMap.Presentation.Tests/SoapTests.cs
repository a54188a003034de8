using System;
using System.ServiceModel;
using System.Text;
using valvivex.CareMap.Presentation.HP;
using Xunit;

namespace valvivex.CareMap.Presentation.Tests
{
    /// <summary>
    /// Mono's WCF cannot read the replies of the Task-based operations (GetTokenAsync,
    /// GetInfoPazienteAsync, PazienteDaPCPAsync), so patient info and enrolment are driven through
    /// the synchronous operations of the same contract, with the requests Client builds.
    /// </summary>
    [Collection("StandIn")]
    public class SoapTests
    {
        private readonly StandIn standIn;

        public SoapTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        private VALVIVEXServiceSoapChannel Channel() =>
            new ChannelFactory<VALVIVEXServiceSoapChannel>(new BasicHttpBinding(), new EndpointAddress(standIn.Configuration().Get("serviceUrl"))).CreateChannel();

        private InfoPazienteResponse InfoPaziente(string fiscalCode) =>
            Channel().GetInfoPaziente(new GetInfoPazienteRequest { Body = new GetInfoPazienteRequestBody { codFiscaleAssitito = fiscalCode, username = "medico", password = "segreta" } }).Body.GetInfoPazienteResult;

        private ResponseBase PazienteDaPCP(string pcp) =>
            Channel().PazienteDaPCP(new PazienteDaPCPRequest { Body = new PazienteDaPCPRequestBody { AssistitoTipoCodice = "TELEMONITORAGGIO", PCP = pcp, username = "medico", password = "segreta" } }).Body.PazienteDaPCPResult;

        /// <summary>
        /// Encodes the XML as UTF-8 and then Base64, the form in which PazienteDaPCP receives it.
        /// </summary>
        private static string Pcp(string xml) => Convert.ToBase64String(Encoding.UTF8.GetBytes(xml));

        [Fact]
        public void GetToken_returns_the_token_and_raises_the_server_error()
        {
            var token = new Client(standIn.Configuration()).GetToken("medico", "segreta", "CC", "1.0");
            // An empty password makes the server answer 401, which Client raises as an
            // InvalidOperationException carrying "code - description".
            var e = Assert.Throws<InvalidOperationException>(() => new Client(standIn.Configuration()).GetToken("medico", "", null, null));

            Assert.Matches("^[0-9a-f]{64}$", token);
            Assert.Equal("401 - Credenziali mancanti", e.Message);
        }

        [Fact]
        public void A_call_that_cannot_reach_the_service_leaves_the_client_usable()
        {
            var prefix = StandIn.FreePrefix();
            var client = new Client(new Configuration { ["serviceUrl"] = prefix + "hes/VALVIVEXService.asmx" });

            Assert.ThrowsAny<CommunicationException>(() => client.GetToken("medico", "segreta", "CC", "1.0"));
            var listener = Services.Program.Start(prefix);
            try
            {
                Assert.Matches("^[0-9a-f]{64}$", client.GetToken("medico", "segreta", "CC", "1.0"));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData(" ")]
        public void Client_needs_a_serviceUrl(string serviceUrl)
        {
            var configuration = standIn.Configuration();
            // Configuration returns a new dictionary, so overwriting serviceUrl affects only this
            // test. Both null and a blank value throw an ArgumentException whose message is the
            // key name.
            configuration["serviceUrl"] = serviceUrl;

            Assert.Equal("serviceUrl", Assert.Throws<ArgumentException>(() => new Client(configuration)).Message);
        }

        [Fact]
        public void A_patient_enrolled_from_a_PCP_is_found_in_telemonitoring()
        {
            var before = InfoPaziente("PCPUNO80A01H501R");
            var enrolled = PazienteDaPCP(Pcp("<PCP xmlns=\"urn:pcp\"><Assistito><CodiceFiscale>PCPUNO80A01H501R</CodiceFiscale></Assistito><StatoPai>ATTIVO</StatoPai></PCP>"));
            var after = InfoPaziente("PCPUNO80A01H501R");

            // The patient gives 410 before enrolment. Afterwards there is no error, one
            // TELEMONITORAGGIO type, the PCP's state, a new PCP id and a start date set at
            // enrolment.
            Assert.Equal(410, before.Error.ErrorNumber);
            Assert.NotNull(enrolled);
            Assert.Null(enrolled.Error);
            Assert.Null(after.Error);
            Assert.Equal("TELEMONITORAGGIO", Assert.Single(after.ListaAssistitoTipo).Codice);
            Assert.Equal("ATTIVO", after.StatoPai);
            Assert.False(string.IsNullOrEmpty(after.IdPCP));
            Assert.InRange((DateTime.UtcNow - after.DataInizioPai.Value.ToUniversalTime()).TotalMinutes, -1, 1);
        }

        [Fact]
        public void PCP_errors_are_411_for_an_enrolled_patient_and_400_for_a_bad_PCP()
        {
            var pcp = Pcp("<PCP><CodiceFiscale>PCPDUE80A01H501S</CodiceFiscale></PCP>");
            // The first enrolment goes through. The same PCP sent again gives 411, while text that
            // is not Base64, or XML without a CodiceFiscale, gives 400.
            PazienteDaPCP(pcp);

            Assert.Equal(411, PazienteDaPCP(pcp).Error.ErrorNumber);
            Assert.Equal(400, PazienteDaPCP("non base64!").Error.ErrorNumber);
            Assert.Equal(400, PazienteDaPCP(Pcp("<PCP><Nome>x</Nome></PCP>")).Error.ErrorNumber);
        }
    }
}
