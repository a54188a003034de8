// STAND-IN, not part of the product. The SOAP 1.1 side (namespace http://healthplatform/hes/) of the
// HealthPlatform stand-in; it shares the in-memory patients with the REST side.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Services
{
    internal static partial class HealthPlatform
    {
        private const string SoapPath = "/hes/VALVIVEXService.asmx";
        private static readonly XNamespace Hes = "http://healthplatform/hes/";
        private static readonly XNamespace Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
        private static int enrolments;

        private static void HandleSoap(HttpListenerContext context)
        {
            var operation = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            operation = operation.Substring(operation.LastIndexOf('/') + 1);
            var call = XDocument.Load(context.Request.InputStream).Descendants(Envelope + "Body").Elements().FirstOrDefault();
            Func<string, string> arg = name => (string)call?.Elements().FirstOrDefault(e => e.Name.LocalName == name);

            XElement[] result;
            lock (sync)
            {
                if (string.IsNullOrWhiteSpace(arg("username")) || string.IsNullOrWhiteSpace(arg("password")))
                    result = SoapError(operation == "PazienteDaPCP" ? 400 : 401, "Credenziali mancanti");
                else if (operation == "GetToken")
                    result = new[] { new XElement(Hes + "Token", Hash(string.Join("|", arg("username"), arg("password"), arg("codCartellaClinica"), arg("verCartellaClinica")))) };
                else if (operation == "GetInfoPaziente")
                    result = InfoPaziente(arg("codFiscaleAssitito"));
                else if (operation == "PazienteDaPCP")
                    result = PazienteDaPCP(arg("AssistitoTipoCodice"), arg("PCP"));
                else
                    result = SoapError(501, "Operazione non gestita: " + operation);
            }

            var reply = new XElement(Envelope + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Envelope),
                new XElement(Envelope + "Body", new XElement(Hes + (operation + "Response"), new XElement(Hes + (operation + "Result"), result))));
            var bytes = Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private static XElement[] InfoPaziente(string fiscalCode)
        {
            Patient patient;
            if (string.IsNullOrWhiteSpace(fiscalCode) || !patients.TryGetValue(fiscalCode, out patient))
                return SoapError(410, "Paziente non trovato");
            return new[]
            {
                new XElement(Hes + "ListaAssistitoTipo", patient.Types.Select(t => new XElement(Hes + "AssistitoTipo", new XElement(Hes + "Codice", t)))),
                Optional("StatoPai", patient.StatoPai),
                Optional("IdPCP", patient.IdPCP),
                Optional("DataInizioPai", patient.DataInizioPai)
            };
        }

        private static XElement[] PazienteDaPCP(string type, string pcp)
        {
            XDocument document;
            try
            {
                document = XDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(pcp ?? "")));
            }
            catch (Exception e) when (e is FormatException || e is XmlException)
            {
                return SoapError(400, "PCP non valido");
            }
            var fiscalCode = (string)document.Descendants().FirstOrDefault(e => e.Name.LocalName == "CodiceFiscale");
            if (string.IsNullOrWhiteSpace(fiscalCode))
                return SoapError(400, "PCP senza CodiceFiscale");

            var patient = PatientOf(fiscalCode.Trim());
            if (patient.Types.Contains(type))
                return SoapError(411, "Paziente gia' presente come " + type);
            patient.Types.Add(type);
            patient.IdPCP = (++enrolments).ToString();
            patient.DataInizioPai = DateTime.UtcNow;
            patient.StatoPai = (string)document.Descendants().FirstOrDefault(e => e.Name.LocalName == "StatoPai") ?? patient.StatoPai;
            return new XElement[0];
        }

        /// <summary>The element, or null (left out) when there is no value.</summary>
        private static XElement Optional(string name, object value)
        {
            return value == null ? null : new XElement(Hes + name, value);
        }

        private static XElement[] SoapError(int number, string description)
        {
            return new[] { new XElement(Hes + "Error", new XElement(Hes + "ErrorNumber", number), new XElement(Hes + "ErrorDescription", description)) };
        }
    }
}
