/*
 * Offline IClient that answers each SOAP request by reading a canned XML response from disk
 * instead of sending it.
 */
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Specialized;

namespace valvivex.CareMap.Proxy.Client
{
    public class FakeClient : IClient
    {
        public FakeClient(X509Certificate2 certificate)
        {
            this.certificate = certificate;
        }

        private readonly X509Certificate2 certificate;

        /// <summary>
        /// Chooses the file from the request's root element: a root named getDataRequest maps to
        /// getDataResponse.xml in the executing assembly's directory. Replace changes every
        /// occurrence of "Request" in the name, and a missing file throws when FileMode.Open opens
        /// it.
        /// </summary>
        public async Task<string> PostAsync(string targetUri, string soapAction, string requestText, NameValueCollection headers)
        {
            var responseType = System.Xml.Linq.XElement.Parse(requestText).Name.LocalName.Replace("Request", "Response");
            var dirName = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName;
            using (var fs = new FileStream(Path.Combine(dirName, responseType + ".xml"), FileMode.Open))
            {
                using (var reader = new StreamReader(fs))
                {
                    return await reader.ReadToEndAsync();
                }
            }

        }

        public Task<string> PostAsync(string targetUri, string soapAction, string soapMessage)
        {
            throw new System.NotSupportedException();
        }
    }
}
