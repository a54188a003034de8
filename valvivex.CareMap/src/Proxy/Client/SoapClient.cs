using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using valvivex.CareMap.Core.Client;
using valvivex.CareMap.Core.Processors;

namespace valvivex.CareMap.Proxy.Client
{
    /// <summary>
    /// Posts SOAP 1.1 messages over HTTP(S), with the given certificate as TLS client certificate.
    /// </summary>
    public class SoapClient : IClient
    {
        private readonly X509Certificate2 certificate;

        public SoapClient(X509Certificate2 certificate)
        {
            // null: no client certificate
            this.certificate = certificate;
        }

        /// <summary>
        /// Wraps the bare operation element in an envelope (with the SAML assertions the headers ask
        /// for) and returns the operation element of the answer.
        /// </summary>
        public async Task<string> PostAsync(string targetUri, string soapAction, string body, NameValueCollection headers)
        {
            var envelope = $"<s:Envelope xmlns:s=\"{MessageUtility.ENVELOPE_SCHEMA}\"><s:Header /><s:Body>{body}</s:Body></s:Envelope>";
            envelope = new SamlAssertionsBuilder().Create(envelope, targetUri, MessageUtility.GetServiceIdentifier(body), headers);

            var response = await PostAsync(targetUri, soapAction, envelope);

            var soapBody = XDocument.Parse(response).Descendants((XNamespace)MessageUtility.ENVELOPE_SCHEMA + "Body").FirstOrDefault();
            return soapBody?.Elements().FirstOrDefault()?.ToString(SaveOptions.DisableFormatting) ?? response;
        }

        /// <summary>
        /// Posts the envelope as it is and returns the answer as it is.
        /// </summary>
        public async Task<string> PostAsync(string targetUri, string soapAction, string soapEnvelope)
        {
            var request = (HttpWebRequest)WebRequest.Create(targetUri);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "\"" + soapAction + "\"");
            if (certificate != null)
            {
                request.ClientCertificates.Add(certificate);
            }

            var content = Encoding.UTF8.GetBytes(soapEnvelope);
            using (var stream = await request.GetRequestStreamAsync())
            {
                await stream.WriteAsync(content, 0, content.Length);
            }

            try
            {
                using (var response = await request.GetResponseAsync())
                {
                    return ReadBody(response);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse error)
            {
                using (error)
                {
                    throw new HttpResponseException(error.StatusCode, ReadBody(error));
                }
            }
        }

        private static string ReadBody(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
