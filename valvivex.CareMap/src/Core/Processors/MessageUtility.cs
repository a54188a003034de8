using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace valvivex.CareMap.Core.Processors
{
    static class MessageUtility
    {
        public const string ENVELOPE_SCHEMA = "http://schemas.xmlsoap.org/soap/envelope/";


        public static string GetServiceIdentifier(string body)
        {
            return XElement.Parse(body).Name.LocalName;
        }

        public static string GetServiceIdentifierFromSoapBody(string soapEnvelope)
        {
            using (var reader = new StringReader(soapEnvelope))
            {
                var xmlDoc = XDocument.Load(reader);
                var body = xmlDoc.Descendants((XNamespace)ENVELOPE_SCHEMA + "Body")
                    .First();

                var bodyContent = body.FirstNode.ToString();
                return GetServiceIdentifier(bodyContent);
            }
        }
    }
}
