/*
 * SignedXml variant that falls back to searching for a wsu:Id attribute when the base element
 * lookup returns nothing.
 */
using System.Security.Cryptography.Xml;
using System.Xml;

namespace valvivex.CareMap.Proxy.Client
{
    public class SignedXmlWithId : SignedXml
    {
        public SignedXmlWithId(XmlDocument xml)
            : base(xml)
        {

        }

        public SignedXmlWithId(XmlElement xmlElement)
            : base(xmlElement)
        {

        }

        public override XmlElement GetIdElement(XmlDocument doc, string id)
        {
            var rtnElement = base.GetIdElement(doc, id);

            // The id is pasted between double quotes in the XPath, so the fallback runs only when
            // id contains no quote character. Otherwise the base result, null, is returned.
            if (rtnElement == null && (id == null || id.IndexOf('"') < 0))
            {

                XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
                nsManager.AddNamespace("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
                rtnElement = doc.SelectSingleNode("//*[@wsu:Id=\"" + id + "\"]", nsManager) as XmlElement;

            }

            return rtnElement;

        }

    }
}
