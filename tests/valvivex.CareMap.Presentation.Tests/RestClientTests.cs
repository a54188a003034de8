using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using valvivex.CareMap.Presentation.Exceptions;
using valvivex.WebPortal;
using Xunit;

namespace valvivex.CareMap.Presentation.Tests
{
    [Collection("StandIn")]
    public class RestClientTests
    {
        /// <summary>
        /// xUnit injects this collection fixture; one instance serves every class in the StandIn
        /// collection.
        /// </summary>
        private readonly StandIn standIn;

        public RestClientTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// A client for an operator whose credentials are stored as the credentials dialog stores them.
        /// </summary>
        private RestClient Operator(string fiscalCode)
        {
            // The username is "user" followed by the code, so every operator has different
            // credentials and, as the token test shows, gets a different token.
            DataAccessHandler.GetLayer<CredentialsDataAccess>().Save(new Credentials(fiscalCode) { Username = "user" + fiscalCode, Password = "segreta" });
            return new RestClient(standIn.Configuration(), new CredentialsDataAccess());
        }

        /// <summary>
        /// Wraps the payload with the fiscal code of the operator making the call.
        /// </summary>
        private static Request<T> Request<T>(string fiscalCode, T data) => new Request<T> { UserFiscalCode = fiscalCode, Data = data };

        [Fact]
        public async Task GetToken_returns_the_token_issued_for_the_operator()
        {
            var client = Operator("RSSMRA70A01H501A");
            var token = await client.GetToken("RSSMRA70A01H501A");

            // The token is 64 lowercase hex digits, and asking twice for the same operator gives
            // the same value.
            Assert.Matches("^[0-9a-f]{64}$", token);
            Assert.Equal(token, await client.GetToken("RSSMRA70A01H501A"));
            Assert.NotEqual(token, await Operator("VRDLGI70A01H501B").GetToken("VRDLGI70A01H501B"));
        }

        [Fact]
        public async Task Imported_patients_and_chat_flags_show_in_the_import_status()
        {
            const string op = "OPRIMP70A01H501C";
            var client = Operator(op);
            var import = await client.ImportPatients(Request(op, new ImportPatients
            {
                OperatorFiscalCode = op,
                PatientTypeCode = PatientType.TELEMONITORAGGIO,
                Patients = new List<PatientREST> { new PatientREST { FiscalCode = "PZNUNO80A01H501D", FirstName = "Uno" } }
            }));
            var chat = await client.EnableChat(Request(op, new EnableChatRequest { OperatorFiscalCode = op, Patient = "PZNUNO80A01H501D", ChatEnabled = 1, ChatCallEnabled = 1 }));
            var status = await client.GetImportPatientsStatus(Request(op, new ImportPatientsStatus { OperatorFiscalCode = op, Patients = new List<string> { "PZNUNO80A01H501D", "PZNDUE80A01H501E" } }));

            Assert.True(import.Success);
            Assert.True(chat.Success);
            Assert.True(status.Success);
            // Each entry reads fiscal code:status:chat:call. The imported, chat-enabled patient is
            // 1:1:1, and the patient who was never imported still appears, as 0:0:0.
            Assert.Equal(new[] { "PZNUNO80A01H501D:1:1:1", "PZNDUE80A01H501E:0:0:0" },
                status.Value.Select(s => $"{s.FiscalCode}:{s.PatientStatus}:{s.ChatEnabled}:{s.ChatCallEnabled}"));
        }

        [Fact]
        public async Task A_sent_notification_is_listed_with_its_recipients()
        {
            const string op = "OPRNOT70A01H501F";
            var client = Operator(op);
            var sent = await client.SendNotification(Request(op, new NotificationsToSend { IdCampaign = "C1", MessageText = "Ricordati la misura", Patients = new List<string> { "PZNTRE80A01H501G", "PZNQUA80A01H501H" } }));
            var campaigns = await client.GetNotificationCampaigns(Request(op, new NotificationCampaigns()));
            var status = await client.GetNotificationCampaignStatus(Request(op, new GetNotificationCampaignStatus { IdCampaign = "C1" }));

            Assert.True(sent.Success);
            var campaign = Assert.Single(campaigns.Value);
            // RecipientsNumber is a string: "2" for the two patients the campaign was sent to.
            Assert.Equal(new[] { "C1", "Ricordati la misura", "2" }, new[] { campaign.IDCampaign, campaign.MessageText, campaign.RecipientsNumber });
            // The campaign date is the send time, within one minute either side of UTC now.
            Assert.InRange((System.DateTime.UtcNow - campaign.Date).TotalMinutes, -1, 1);
            Assert.Equal(new[] { "PZNTRE80A01H501G", "PZNQUA80A01H501H" }, status.Value.Select(s => s.FiscalCode));
        }

        [Fact]
        public async Task A_sent_document_is_listed_unread_and_downloaded()
        {
            const string op = "OPRDOC70A01H501I";
            var client = Operator(op);
            var sent = await client.PersonalDocumentToSend(Request(op, new PersonalDocumentToSend { OperatorFiscalCode = op, Patient = "PZNCIN80A01H501L", PersonalDocumentName = "Referto", Filename = "referto.pdf", File = "JVBERi0=", Type = 2 }));
            var unread = await client.GetUnreadMessagesAndDocuments(Request(op, new GetUnreadMessages { OperatorFiscalCode = op }));
            // Downloads using the id that the send returned.
            var download = await client.DownloadPersonalDocument(Request(op, new DownloadPersonalDocument { OperatorFiscalCode = op, Patient = "PZNCIN80A01H501L", IdPersonalDocument = sent.Value.IdPersonalDocument }));
            var listed = await client.GetPatientPersonalDocuments(Request(op, new GetPatientPersonalDocuments { OperatorFiscalCode = op, patient = "PZNCIN80A01H501L" }));
            var afterDownload = await client.GetUnreadMessagesAndDocuments(Request(op, new GetUnreadMessages { OperatorFiscalCode = op }));

            Assert.True(sent.Value.IdPersonalDocument > 0);
            // Before the download there are no unread messages and one unread document for the
            // patient. Afterwards the document is listed as read (true below) and no unread
            // documents remain, so downloading marks the document read.
            Assert.Equal(0, unread.Value.UnreadMessages);
            Assert.Equal("PZNCIN80A01H501L:1", unread.Value.Documents.Select(d => $"{d.Patient}:{d.UnreadDocuments}").Single());
            Assert.Equal("JVBERi0=", download.Value.PersonalDocument);
            var document = Assert.Single(listed.Value.DocumentsPatients);
            Assert.Equal(new object[] { sent.Value.IdPersonalDocument, "Referto", "referto.pdf", 2, true },
                new object[] { document.IdPersonalDocument, document.PersonalDocument, document.PersonalDocumentFilename, document.PersonalDocumentType, document.PersonalDocumentReaded });
            Assert.Empty(afterDownload.Value.Documents);
        }

        [Fact]
        public async Task App_surveys_are_listed_and_sent()
        {
            const string op = "OPRSUR70A01H501M";
            var client = Operator(op);
            var surveys = await client.GetAppSurveys(Request(op, new GetAppSurveys { OperatorFiscalCode = op }));
            var survey = surveys.Value.AppSurveys.First();
            var sent = await client.AppSurveyToSend(Request(op, new AppSurveyToSend { OperatorFiscalCode = op, IdAppSurvey = survey.IdAppSurvey, Patients = new List<string> { "PZNSEI80A01H501N" } }));

            Assert.False(string.IsNullOrEmpty(survey.Name));
            Assert.True(sent.Success);
        }

        [Fact]
        public async Task Without_stored_credentials_GetToken_throws_and_calls_fail()
        {
            var client = new RestClient(standIn.Configuration(), new CredentialsDataAccess());

            // With no stored credentials, GetToken throws. ImportPatients does not throw; it
            // returns the TokenException as its Error.
            var e = await Assert.ThrowsAsync<TokenException>(() => client.GetToken("NSSUNO70A01H501O"));
            var import = await client.ImportPatients(Request("NSSUNO70A01H501O", new ImportPatients()));

            // The message repeats "Autenticazione fallita - " before the reason.
            Assert.Equal("Autenticazione fallita - Autenticazione fallita - Non e' stato possibile recuperare le credenziali del token", e.Message);
            Assert.IsType<TokenException>(import.Error);
        }

        [Fact]
        public async Task A_token_refused_by_the_server_throws_its_description()
        {
            // Credentials exist but the username is empty, so the server refuses them and its
            // description ends the message.
            DataAccessHandler.GetLayer<CredentialsDataAccess>().Save(new Credentials("OPULZN61B55E629K") { Username = "", Password = "segreta" });
            var client = new RestClient(standIn.Configuration(), new CredentialsDataAccess());

            var e = await Assert.ThrowsAsync<TokenException>(() => client.GetToken("OPULZN61B55E629K"));

            Assert.Equal("Autenticazione fallita - Autenticazione fallita - Credenziali assenti o non valide", e.Message);
        }

        [Fact]
        public async Task Server_error_codes_give_a_failed_result()
        {
            const string op = "OPRERR70A01H501Q";
            var client = Operator(op);

            // Unknown campaign, document and survey ids. Each failed result's Error message is the
            // server code and description joined by " - ".
            var results = new Result[]
            {
                await client.GetNotificationCampaignStatus(Request(op, new GetNotificationCampaignStatus { IdCampaign = "nessuna" })),
                await client.DownloadPersonalDocument(Request(op, new DownloadPersonalDocument { IdPersonalDocument = 9999 })),
                await client.AppSurveyToSend(Request(op, new AppSurveyToSend { IdAppSurvey = 9999, Patients = new List<string>() }))
            };

            Assert.Equal(new[] { "404 - Campagna non trovata", "404 - Documento non trovato", "404 - Questionario non trovato" },
                results.Select(r => r.Success ? "ok" : r.Error.Message));
        }
    }
}
