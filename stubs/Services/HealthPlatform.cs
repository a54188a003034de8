// STAND-IN, not part of the product. Stand-in for the HealthPlatform REST service
// (VALVIVEXRestService.svc/<Op>) and SOAP service (http://healthplatform/hes/) used by 003. It answers
// from what it receives and keeps state in memory. It is not the real platform and holds no real data
// or certificates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Services
{
    internal static partial class HealthPlatform
    {
        private const string RestPath = "/VALVIVEXRestService.svc/";

        /// <summary>
        /// Path of the certificate (public part is enough) whose key signs the REST requests; when
        /// set, every signature is verified, otherwise only checked to be Base64.
        /// </summary>
        private const string CertificateVariable = "HEALTHPLATFORM_SIGN_CERTIFICATE";

        private class Patient
        {
            public readonly HashSet<string> Types = new HashSet<string>();
            public string StatoPai;
            public string IdPCP;
            public DateTime? DataInizioPai;
        }

        /// <summary>What one operator knows of one patient.</summary>
        private class Link
        {
            public bool Imported;
            public int ChatEnabled;
            public int ChatCallEnabled;
            public DateTime? LastNotification;
        }

        private class Campaign
        {
            public string Operator, Id, Text;
            public List<string> Patients;
            public DateTime Date;
        }

        private class Document
        {
            public string Operator, Patient, Name, File, Filename, Note;
            public int Id, Type;
            public DateTime Date;
            public bool Read;
        }

        private static readonly object sync = new object();
        private static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private static readonly Dictionary<string, Patient> patients = new Dictionary<string, Patient>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Link> links = new Dictionary<string, Link>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<Campaign> campaigns = new List<Campaign>();
        private static readonly List<Document> documents = new List<Document>();
        private static readonly List<Tuple<string, string, int, DateTime>> surveysSent = new List<Tuple<string, string, int, DateTime>>();
        private static readonly Lazy<JArray> surveys = new Lazy<JArray>(() =>
            JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app-surveys.json"))));

        /// <summary>Answers the request and returns true when it is a HealthPlatform call.</summary>
        internal static bool Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            if (path.EndsWith(SoapPath, StringComparison.OrdinalIgnoreCase))
            {
                HandleSoap(context);
                return true;
            }
            int at = path.IndexOf(RestPath, StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return false;

            JObject reply;
            lock (sync)
                reply = Rest(path.Substring(at + RestPath.Length), context.Request);
            if (reply == null)
            {
                context.Response.StatusCode = 404;
                return true;
            }
            var bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            return true;
        }

        private static readonly string[] operations =
        {
            "GetToken", "ImportPatient", "GetImportPatientsStatus", "NotificationsToSend", "GetNotificationCampaigns",
            "GetNotificationCampaignStatus", "PersonalDocumentToSend", "GetPatientPersonalDocuments", "DownloadPersonalDocument",
            "GetUnreadMessaggesAndDocuments", "EnableChat", "GetAppSurveys", "AppSurveyToSend"
        };

        /// <summary>The reply to the operation, or null for an operation the service does not have.</summary>
        private static JObject Rest(string operation, HttpListenerRequest request)
        {
            if (!operations.Contains(operation))
                return null;
            JObject body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = JObject.Parse(reader.ReadToEnd());
            var data = Field(body, "data") as JObject ?? new JObject();
            var authorization = request.Headers["Authorization"] ?? "";

            DateTime date;
            if (!DateTime.TryParseExact(request.Headers["Date"], "R", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return Error(400, "Intestazione Date mancante o non valida");
            string signatureError = CheckSignature((string)Field(body, "signature"), authorization + request.Headers["Date"]);
            if (signatureError != null)
                return Error(403, signatureError);

            if (operation == "GetToken")
                return GetToken(authorization, (string)Field(data, "operatorFiscalCode"));

            string op;
            if (!authorization.StartsWith("Bearer ") || !tokens.TryGetValue(authorization.Substring(7), out op))
                return Error(401, "Token non valido");

            switch (operation)
            {
                case "ImportPatient":
                    foreach (var patient in Items(data, "patients"))
                    {
                        var cf = (string)Field((JObject)patient, "fiscalCode");
                        PatientOf(cf).Types.Add((string)Field(data, "patientTypeCode"));
                        LinkOf(op, cf).Imported = true;
                    }
                    return Ok();
                case "GetImportPatientsStatus":
                    return Ok(new JProperty("Patients", new JArray(Items(data, "patients").Select(p =>
                    {
                        var link = LinkOf(op, (string)p);
                        return new JObject(new JProperty("FiscalCode", (string)p), new JProperty("PatientStatus", link.Imported ? 1 : 0),
                            new JProperty("AppStatus", 0), new JProperty("AppLastOpening", 0), new JProperty("ChatEnabled", link.ChatEnabled),
                            new JProperty("ChatCallEnabled", link.ChatCallEnabled), new JProperty("AppLastNotificationReceived", Unix(link.LastNotification)));
                    }))));
                case "NotificationsToSend":
                    var campaign = new Campaign
                    {
                        Operator = op,
                        Id = string.IsNullOrWhiteSpace((string)Field(data, "idCampaign")) ? Guid.NewGuid().ToString("N") : (string)Field(data, "idCampaign"),
                        Text = (string)Field(data, "messageText"),
                        Patients = Items(data, "patients").Select(p => (string)p).ToList(),
                        Date = DateTime.UtcNow
                    };
                    campaigns.Add(campaign);
                    campaign.Patients.ForEach(cf => LinkOf(op, cf).LastNotification = campaign.Date);
                    return Ok();
                case "GetNotificationCampaigns":
                    return Ok(new JProperty("Campaigns", new JArray(campaigns.Where(c => c.Operator == op).Select(c =>
                        new JObject(new JProperty("IDCampaign", c.Id), new JProperty("Date", Unix(c.Date)),
                            new JProperty("MessageText", c.Text), new JProperty("RecipientsNumber", c.Patients.Count.ToString()))))));
                case "GetNotificationCampaignStatus":
                    var asked = campaigns.FirstOrDefault(c => c.Operator == op && c.Id == (string)Field(data, "idCampaign"));
                    if (asked == null)
                        return Error(404, "Campagna non trovata");
                    // Status 1: the recipient has been imported, so the notification reaches the app.
                    return Ok(new JProperty("Patients", new JArray(asked.Patients.Select(cf =>
                        new JObject(new JProperty("FiscalCode", cf), new JProperty("Status", LinkOf(op, cf).Imported ? 1 : 0))))));
                case "PersonalDocumentToSend":
                    var document = new Document
                    {
                        Operator = op,
                        Id = documents.Count + 1,
                        Patient = (string)Field(data, "patient"),
                        Name = (string)Field(data, "personalDocumentName"),
                        File = (string)Field(data, "file"),
                        Filename = (string)Field(data, "filename"),
                        Type = (int?)Field(data, "type") ?? 0,
                        Note = (string)Field(data, "note"),
                        Date = DateTime.UtcNow
                    };
                    documents.Add(document);
                    return Ok(new JProperty("IdPersonalDocument", document.Id));
                case "GetPatientPersonalDocuments":
                    return Ok(new JProperty("DocumentsPatients", new JArray(documents
                        .Where(d => d.Operator == op && string.Equals(d.Patient, (string)Field(data, "patient"), StringComparison.OrdinalIgnoreCase))
                        .Select(d => new JObject(new JProperty("Date", Unix(d.Date)), new JProperty("IdPersonalDocument", d.Id),
                            new JProperty("PersonalDocument", d.Name), new JProperty("PersonalDocumentType", d.Type),
                            new JProperty("PersonalDocumentFilename", d.Filename), new JProperty("PersonalDocumentReaded", d.Read))))));
                case "DownloadPersonalDocument":
                    var wanted = documents.FirstOrDefault(d => d.Operator == op && d.Id == ((int?)Field(data, "idPersonalDocument") ?? 0));
                    if (wanted == null)
                        return Error(404, "Documento non trovato");
                    wanted.Read = true;
                    return Ok(new JProperty("PersonalDocument", wanted.File));
                case "GetUnreadMessaggesAndDocuments":
                    // No operation posts messages, so none is ever unread.
                    return Ok(new JProperty("UnreadMessages", 0), new JProperty("Documents", new JArray(documents
                        .Where(d => d.Operator == op && !d.Read).GroupBy(d => d.Patient, StringComparer.OrdinalIgnoreCase)
                        .Select(g => new JObject(new JProperty("Patient", g.Key), new JProperty("UnreadDocuments", g.Count()))))));
                case "EnableChat":
                    var chat = LinkOf(op, (string)Field(data, "patient"));
                    chat.ChatEnabled = (int?)Field(data, "chatEnabled") ?? 0;
                    chat.ChatCallEnabled = (int?)Field(data, "chatCallEnabled") ?? 0;
                    return Ok();
                case "GetAppSurveys":
                    return Ok(new JProperty("AppSurveys", surveys.Value));
                case "AppSurveyToSend":
                    int id = (int?)Field(data, "idAppSurvey") ?? 0;
                    if (!surveys.Value.Any(s => (int)s["IdAppSurvey"] == id))
                        return Error(404, "Questionario non trovato");
                    foreach (var cf in Items(data, "patients"))
                        surveysSent.Add(Tuple.Create(op, (string)cf, id, DateTime.UtcNow));
                    return Ok();
                default:
                    return null;
            }
        }

        private static JObject GetToken(string authorization, string operatorFiscalCode)
        {
            string credentials = null;
            try
            {
                if (authorization.StartsWith("Basic "))
                    credentials = Encoding.ASCII.GetString(Convert.FromBase64String(authorization.Substring(6)));
            }
            catch (FormatException)
            {
            }
            if (credentials == null || credentials.IndexOf(':') <= 0)
                return Error(401, "Credenziali assenti o non valide");
            if (string.IsNullOrWhiteSpace(operatorFiscalCode))
                return Error(400, "Codice fiscale dell'operatore mancante");

            var token = Hash(authorization + "|" + operatorFiscalCode);
            tokens[token] = operatorFiscalCode;
            return Ok(new JProperty("Token", token));
        }

        private static string CheckSignature(string signature, string signedText)
        {
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(signature ?? "");
            }
            catch (FormatException)
            {
                bytes = new byte[0];
            }
            if (bytes.Length == 0)
                return "Firma mancante o non valida";

            var certificate = Environment.GetEnvironmentVariable(CertificateVariable);
            if (string.IsNullOrEmpty(certificate))
                return null;
            using (var rsa = new X509Certificate2(certificate).GetRSAPublicKey())
            {
                return rsa.VerifyData(Encoding.UTF8.GetBytes(signedText), bytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                    ? null : "Firma non valida";
            }
        }

        private static JToken Field(JObject obj, string name)
        {
            return obj.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        private static IEnumerable<JToken> Items(JObject obj, string name)
        {
            return Field(obj, name) as JArray ?? new JArray();
        }

        private static Patient PatientOf(string fiscalCode)
        {
            Patient patient;
            if (!patients.TryGetValue(fiscalCode ?? "", out patient))
                patients[fiscalCode ?? ""] = patient = new Patient();
            return patient;
        }

        private static Link LinkOf(string op, string fiscalCode)
        {
            Link link;
            if (!links.TryGetValue(op + "|" + fiscalCode, out link))
                links[op + "|" + fiscalCode] = link = new Link();
            return link;
        }

        private static long Unix(DateTime? date)
        {
            return date.HasValue ? new DateTimeOffset(date.Value).ToUnixTimeSeconds() : 0;
        }

        private static string Hash(string text)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private static JObject Ok(params JProperty[] properties)
        {
            return new JObject(new JProperty("ErrorCode", 0), new JProperty("ErrorDescription", JValue.CreateNull()), properties);
        }

        private static JObject Error(int code, string description)
        {
            return new JObject(new JProperty("ErrorCode", code), new JProperty("ErrorDescription", description));
        }
    }
}
