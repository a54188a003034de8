/*
 * Adds three SAML 2.0 assertions (identity, authorization and applicative) to the header of a SOAP
 * envelope, using values read from a NameValueCollection of request headers. Create uses the
 * "saml" entry to decide whether to insert anything and, if so, reads the doctor, patient and
 * facility values and passes them to AddSaml. AddSaml parses the envelope, stores the issue and
 * validity timestamps in instance fields, then calls the three writer methods in order through one
 * XmlWriter appended to the SOAP header. Those methods read the fields, so they only work after
 * AddSaml has set them. The applicative assertion also carries a random nonce and a SHA-1 digest
 * that binds the nonce, a creation time and the application code.
 */
namespace valvivex.CareMap.Core.Client
{
    using System;
    using System.Collections.Specialized;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;

    public class SamlAssertionsBuilder
    {
        const string SAML20_NS = "urn:oasis:names:tc:SAML:2.0:assertion";
        const string WSSECURITY_UTIL_NS = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        const string XMLSCHEMA_NS = "http://www.w3.org/2001/XMLSchema-instance";
        const string SAML_PREFIX = "saml";
        const string WSU_PREFIX = "wsu";
        const string XSI_PREFIX = "xsi";
        /// <summary>
        /// Used as the Issuer text of every assertion and as the value of the
        /// subject-application-id attribute.
        /// </summary>
        readonly string nomeApplicazione;
        /// <summary>
        /// Used only as input to the applicative digest; it is never written into the XML itself.
        /// </summary>
        readonly string codiceApplicazione;
        readonly string versioneApplicazione;
        /// <summary>
        /// Per-call timestamps written by AddSaml and read by the three assertion writers; each
        /// call to Create overwrites them.
        /// </summary>
        private DateTime dataEmissione;
        private string dataEmissioneToString;
        private string authInstant;
        private string notBeforeDate;
        private string notAfterDate;

        public SamlAssertionsBuilder()
        {
            this.nomeApplicazione = "CARE MAP";
            this.codiceApplicazione = "YOUR_APPLICATION_CODE";
            this.versioneApplicazione = "1.0";
        }

        /// <summary>
        /// Returns the envelope unchanged when headers is null, when the "saml" entry is missing or
        /// empty, or when it parses as false; any other value leads to insertion.
        /// </summary>
        public string Create(string soapEnvelope, string targetUri, string action, NameValueCollection headers)
        {
            // The null-conditional index also covers a null collection, so the direct headers[...]
            // lookups further down never run on null.
            if (string.IsNullOrEmpty(headers?[HeadersKeys.SAML]))
            {
                // Salta l'inserimento di un'asserzione SAML
                return soapEnvelope;
            }
            bool addSamlToSoapHeader;
            // A value such as "yes" fails TryParse and falls through, so insertion still happens;
            // only a value that parses to false skips it.
            if (bool.TryParse(headers?[HeadersKeys.SAML] ?? "", out addSamlToSoapHeader))
            {
                // Salta l'inserimento di un'asserzione SAML
                if (addSamlToSoapHeader == false)
                    return soapEnvelope;
            }

            // Local time, not UTC; AddSaml converts it to UTC only for IssueInstant.
            DateTime dataEmissione = DateTime.Now;

            // Entries absent from the collection come back as null and are passed on unchanged.
            string codiceFiscaleMedico = headers[HeadersKeys.CODICE_FISCALE_MEDICO];
            string ruoloDelMedico = headers[HeadersKeys.RUOLO_MEDICO];
            string codiceFiscalePaziente = headers[HeadersKeys.CODICE_FISCALE_PAZIENTE];
            string codiceStruttura = headers[HeadersKeys.CODICE_STRUTTURA];
            string descrizioneStruttura = headers[HeadersKeys.DESCRIZIONE_STRUTTURA];
            string codiceRegionaleMedico = headers[HeadersKeys.NUMERO_REGIONALE_MEDICO];
            string consensoPaziente = headers[HeadersKeys.CONSENSO_PAZIENTE];
            string oscuraDocumento = headers[HeadersKeys.OSCURA_DOCUMENTO];

            // AddSaml takes the regional number before the patient's fiscal code, which is a
            // different order from the reads above.
            return this.AddSaml(soapEnvelope, targetUri, action, dataEmissione, codiceFiscaleMedico, ruoloDelMedico, codiceRegionaleMedico, codiceFiscalePaziente, codiceStruttura, descrizioneStruttura, consensoPaziente, oscuraDocumento);
        }

        /// <summary>
        /// Parses the envelope, appends the assertions as the last children of the SOAP 1.1 Header
        /// and returns the re-serialized XML. LoadXml throws on malformed input, and an envelope
        /// without /Envelope/Header in the SOAP 1.1 namespace leaves header null, so
        /// CreateNavigator throws.
        /// </summary>
        private string AddSaml(string soapEnvelope, string targetUri, string action, DateTime dataEmissione, string codiceFiscaleMedico, string ruoloDelMedico, string codiceRegionaleMedico, string codiceFiscalePaziente, string codiceStruttura, string descrizioneStruttura, string consensoPaziente, string oscuraDocumento)
        {
            XmlDocument envelope = new XmlDocument();
            envelope.LoadXml(soapEnvelope);

            XmlNamespaceManager nsMan = new XmlNamespaceManager(envelope.NameTable);
            nsMan.AddNamespace("o", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
            nsMan.AddNamespace("s", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlNode header = envelope.SelectSingleNode("/s:Envelope/s:Header", nsMan);

            this.dataEmissione = dataEmissione == default(DateTime) ? DateTime.Now : dataEmissione;
            // IssueInstant is in UTC with milliseconds; for example, 10:00:00 local at +0100
            // becomes …T09:00:00.000Z.
            this.dataEmissioneToString = dataEmissione.ToUniversalTime().ToString(@"yyyy-MM-dd'T'HH\:mm\:ss.fff'Z'");
            // AuthnInstant stays in local time and takes the offset from TimeZoneUTC without a
            // colon; for example, 10:00:00 at +0100 gives …T10:00:00+0100.
            this.authInstant = dataEmissione.ToString(@"yyyy-MM-dd'T'HH\:mm\:ss") + TimeZoneUTC(dataEmissione);
            // The validity window runs from 30 minutes before to 1 minute after the issue time; an
            // issue at 10:00:00 +0100 gives NotBefore 09:30:00+0100 and NotOnOrAfter
            // 10:01:00+0100.
            this.notBeforeDate = dataEmissione.AddMinutes(-30).ToString(@"yyyy-MM-dd'T'HH\:mm\:ss") + TimeZoneUTC(dataEmissione);
            this.notAfterDate = dataEmissione.AddMinutes(1).ToString(@"yyyy-MM-dd'T'HH\:mm\:ss") + TimeZoneUTC(dataEmissione);

            // The writer appends after any existing header children, and disposing it at the end
            // of the using block commits the nodes; that must happen before OuterXml is read.
            using (XmlWriter xw = header.CreateNavigator().AppendChild())
            {
                // This call order fixes the order of the assertions in the header: identity, then
                // authorization, then applicative.
                this.IdentityAssertion(xw, codiceFiscaleMedico);
                this.AuthorizationAssertion(xw, targetUri, action, codiceFiscaleMedico);
                this.ApplicativeAssertion(xw, action, codiceFiscaleMedico, codiceRegionaleMedico, ruoloDelMedico, codiceFiscalePaziente, codiceStruttura, descrizioneStruttura, consensoPaziente, oscuraDocumento);
            }

            return envelope.OuterXml;
        }

        /// <summary>
        /// Writes the issuer, the doctor's fiscal code as NameID, the shared validity window and an
        /// AuthnStatement with an empty AuthnContext. ID and wsu:Id are both the fixed string
        /// identity-assertion, so every envelope gets the same identifiers.
        /// </summary>
        private void IdentityAssertion(XmlWriter xw, string codiceFiscaleMedico)
        {
            xw.WriteStartElement(SAML_PREFIX, "Assertion", SAML20_NS);
            xw.WriteAttributeString("ID", "identity-assertion");
            xw.WriteAttributeString("Version", "2.0");
            xw.WriteAttributeString("IssueInstant", this.dataEmissioneToString);
            xw.WriteAttributeString(WSU_PREFIX, "Id", WSSECURITY_UTIL_NS, "identity-assertion");
            // schemaLocation holds a namespace followed by a schema location, separated by a
            // space.
            xw.WriteAttributeString(XSI_PREFIX, "schemaLocation", XMLSCHEMA_NS, "urn:oasis:names:tc:SAML:2.0:assertion saml-schema-assertion-2.0.xsd");
            xw.WriteStartElement(SAML_PREFIX, "Issuer", SAML20_NS);
            xw.WriteString(this.nomeApplicazione);
            xw.WriteEndElement();
            xw.WriteStartElement(SAML_PREFIX, "Subject", SAML20_NS);
            xw.WriteStartElement(SAML_PREFIX, "NameID", SAML20_NS);
            xw.WriteString(codiceFiscaleMedico);
            xw.WriteEndElement();
            xw.WriteEndElement();
            //<Conditions NotBefore="2014-07-03T15:06:47+0200" NotOnOrAfter="2014-07-03T17:06:47+0200">
            xw.WriteStartElement(SAML_PREFIX, "Conditions", SAML20_NS);
            xw.WriteAttributeString("NotBefore", this.notBeforeDate);
            xw.WriteAttributeString("NotOnOrAfter", this.notAfterDate);
            xw.WriteEndElement();
            //<AuthnStatement AuthnInstant="2014-07-03T17:06:47+02:00">
            xw.WriteStartElement(SAML_PREFIX, "AuthnStatement", SAML20_NS);
            xw.WriteAttributeString("AuthnInstant", this.authInstant);
            xw.WriteStartElement(SAML_PREFIX, "AuthnContext", SAML20_NS);
            xw.WriteEndElement();
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// Repeats the issuer, subject and window of the identity assertion and adds an
        /// AttributeStatement that describes the application, the doctor, the facility and the
        /// patient.
        /// </summary>
        private void ApplicativeAssertion(XmlWriter xw, string action, string codiceFiscaleMedico, string codiceRegionaleMedico, string ruolo, string codiceFiscalePaziente, string codiceStruttura, string descrizioneStruttura, string consensoPaziente, string oscuraDocumento)
        {
            // A second clock read, separate from the issue time; it feeds both the created
            // attribute and the digest.
            DateTime ora = DateTime.Now;
            string nonce = this.Nonce();
            // The nonce and time passed here are the same values written below as the nonce and
            // created attributes, so the digest can be recomputed from those attributes plus the
            // application code.
            string digest = this.AppIdDigest(nonce, ora, this.codiceApplicazione);


            xw.WriteStartElement(SAML_PREFIX, "Assertion", SAML20_NS);
            xw.WriteAttributeString("ID", "applicative-assertion");
            xw.WriteAttributeString("Version", "2.0");
            xw.WriteAttributeString("IssueInstant", this.dataEmissioneToString);
            xw.WriteAttributeString(WSU_PREFIX, "Id", WSSECURITY_UTIL_NS, "applicative-assertion");
            xw.WriteAttributeString(XSI_PREFIX, "schemaLocation", XMLSCHEMA_NS, "urn:oasis:names:tc:SAML:2.0:assertion saml-schema-assertion-2.0.xsd");
            xw.WriteStartElement(SAML_PREFIX, "Issuer", SAML20_NS);
            xw.WriteString(this.nomeApplicazione);
            xw.WriteEndElement();
            xw.WriteStartElement(SAML_PREFIX, "Subject", SAML20_NS);
            xw.WriteStartElement(SAML_PREFIX, "NameID", SAML20_NS);
            xw.WriteString(codiceFiscaleMedico);
            xw.WriteEndElement();
            xw.WriteEndElement();
            //<Conditions NotBefore="2014-07-03T15:06:47+0200" NotOnOrAfter="2014-07-03T17:06:47+0200">
            xw.WriteStartElement(SAML_PREFIX, "Conditions", SAML20_NS);
            xw.WriteAttributeString("NotBefore", this.notBeforeDate);
            xw.WriteAttributeString("NotOnOrAfter", this.notAfterDate);
            xw.WriteEndElement();
            //<AuthnStatement AuthnInstant="2014-07-03T17:06:47+02:00">
            xw.WriteStartElement(SAML_PREFIX, "AuthnStatement", SAML20_NS);
            xw.WriteAttributeString("AuthnInstant", this.authInstant);
            xw.WriteStartElement(SAML_PREFIX, "AuthnContext", SAML20_NS);
            xw.WriteStartElement(SAML_PREFIX, "AuthnContextDecl", SAML20_NS);
            xw.WriteEndElement();
            xw.WriteStartElement(SAML_PREFIX, "AuthenticatingAuthority", SAML20_NS);
            xw.WriteEndElement();
            xw.WriteEndElement();
            xw.WriteEndElement();
            //<AttributeStatement>
            xw.WriteStartElement(SAML_PREFIX, "AttributeStatement", SAML20_NS);
            this.Attribute(xw, "urn:oasis:names:tc:sist:1.0:subject:subject-application-id", this.nomeApplicazione);
            this.Attribute(xw, "urn:oasis:names:tc:sist:1.0:subject:subject-application-vendor", "VALVIVEX");
            this.Attribute(xw, "urn:oasis:names:tc:sist:1.0:subject:subject-application-version", this.versioneApplicazione);
            this.Attribute(xw, "urn:oasis:names:tc:sist:1.0:subject:subject-application-nonce", nonce);
            // Uses the same format as AppIdDigest, e.g. …T10:00:05+0100; changing one format
            // without the other makes the written created value differ from the one that was
            // hashed.
            this.Attribute(xw, "urn:oasis:names:tc:sist:1.0:subject:subject-application-created", ora.ToString(@"yyyy-MM-dd'T'HH\:mm\:ss") + this.TimeZoneUTC(ora));
            this.Attribute(xw, "urn:oasis:names:tc:sist:1.0:subject:subject-application-digest", digest);
            this.Attribute(xw, "urn:oasis:names:tc:xacml:1.0:subject:subject-id", codiceFiscaleMedico);
            this.Attribute(xw, "urn:oasis:names:tc:xspa:1.0:subject:organization-id", codiceStruttura);
            this.Attribute(xw, "urn:oasis:names:tc:xspa:1.0:subject:organization", descrizioneStruttura);
            this.Attribute(xw, "urn:oasis:names:tc:xacml:2.0:subject:role", ruolo);
            this.Attribute(xw, "urn:oasis:names:tc:xacml:1.0:resource:resource-id", codiceFiscalePaziente);
            this.Attribute(xw, "urn:oasis:names:tc:xspa:1.0:environment:locality", codiceRegionaleMedico);
            // Only addDocument and updateDocument get the five attributes below; the comparison is
            // case-sensitive, so any other action, or a different casing, omits them.
            if (action.Equals("addDocument") || action.Equals("updateDocument"))
            {
                // addDocument maps to C and updateDocument maps to U.
                var actionId = action.Equals("addDocument") ? "C" : "U";

                this.Attribute(xw, "urn:oasis:names:tc:xacml:1.0:action:action-id", actionId);
                // Type of care and purpose of use are fixed values for both actions.
                this.Attribute(xw, "urn:oasis:names:tc:fse:1.0:subject:typeofcare", "V");
                this.Attribute(xw, "urn:oasis:names:tc:xspa:1.0:subject:purposeofuse", "C");
                // Consent and confidentiality code come straight from the corresponding headers
                // entries.
                this.Attribute(xw, "urn:oasis:names:tc:xspa:1.0:resource:patient:consent", consensoPaziente);
                this.Attribute(xw, "urn:oasis:names:tc:xspa:1.0:resource:patient:hl7:confidentiality-code", oscuraDocumento);
            }
            // Closes AttributeStatement, then the Assertion.
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// Writes the authorization assertion with a Decision that is always Permit; AddSaml passes
        /// the doctor's fiscal code as operatorId, so the NameID matches the other two assertions.
        /// </summary>
        private void AuthorizationAssertion(XmlWriter xw, string targetUri, string action, string operatorId)
        {
            xw.WriteStartElement(SAML_PREFIX, "Assertion", SAML20_NS);
            xw.WriteAttributeString("ID", "authorization-assertion");
            xw.WriteAttributeString("Version", "2.0");
            xw.WriteAttributeString("IssueInstant", this.dataEmissioneToString);
            xw.WriteAttributeString(WSU_PREFIX, "Id", WSSECURITY_UTIL_NS, "authorization-assertion");
            xw.WriteAttributeString(XSI_PREFIX, "schemaLocation", XMLSCHEMA_NS, "urn:oasis:names:tc:SAML:2.0:assertion saml-schema-assertion-2.0.xsd");
            xw.WriteStartElement(SAML_PREFIX, "Issuer", SAML20_NS);
            xw.WriteString(this.nomeApplicazione);
            xw.WriteEndElement();
            xw.WriteStartElement(SAML_PREFIX, "Subject", SAML20_NS);
            xw.WriteStartElement(SAML_PREFIX, "NameID", SAML20_NS);
            xw.WriteString(operatorId);
            xw.WriteEndElement();
            xw.WriteEndElement();
            //<Conditions NotBefore="2014-07-03T15:06:47+0200" NotOnOrAfter="2014-07-03T17:06:47+0200">
            xw.WriteStartElement(SAML_PREFIX, "Conditions", SAML20_NS);
            xw.WriteAttributeString("NotBefore", this.notBeforeDate);
            xw.WriteAttributeString("NotOnOrAfter", this.notAfterDate);
            xw.WriteEndElement();
            //<AuthzDecisionStatement Decision="Permit" Resource="https://some.service/someService">
            xw.WriteStartElement(SAML_PREFIX, "AuthzDecisionStatement", SAML20_NS);
            xw.WriteAttributeString("Decision", "Permit");
            // Joins target and action with a slash; for example, targetUri T and action
            // addDocument give T/addDocument.
            xw.WriteAttributeString("Resource", targetUri + "/" + action);
            xw.WriteStartElement(SAML_PREFIX, "Action", SAML20_NS);
            xw.WriteAttributeString("Namespace", "http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/");
            // The same action string also becomes the text of the Action element.
            xw.WriteString(action);
            xw.WriteEndElement();
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// Writes one saml:Attribute whose Name is ns, with the URI name format and a single
        /// AttributeValue typed xsi string that holds value.
        /// </summary>
        private void Attribute(XmlWriter xw, string ns, string value)
        {
            xw.WriteStartElement(SAML_PREFIX, "Attribute", SAML20_NS);
            xw.WriteAttributeString("Name", ns);
            xw.WriteAttributeString("NameFormat", "urn:oasis:names:tc:SAML:2.0:attrname-format:uri");
            xw.WriteStartElement(SAML_PREFIX, "AttributeValue", SAML20_NS);
            xw.WriteAttributeString(XSI_PREFIX, "type", XMLSCHEMA_NS, "string");
            xw.WriteString(value);
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        private void EmptyAttribue(XmlWriter xw, string ns)
        {
            xw.WriteStartElement(SAML_PREFIX, "Attribute", SAML20_NS);
            xw.WriteAttributeString("Name", ns);
            xw.WriteAttributeString("NameFormat", "urn:oasis:names:tc:SAML:2.0:attrname-format:uri");
            xw.WriteStartElement(SAML_PREFIX, "AttributeValue", SAML20_NS);
            xw.WriteAttributeString(XSI_PREFIX, "type", XMLSCHEMA_NS, "string");
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// Builds a 20-character nonce from 8 random bytes: two nine-digit numbers joined by XX.
        /// </summary>
        private string Nonce()
        {
            byte[] rnd = new byte[8];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(rnd);
            }
            // The modulus keeps each part within 0..999999998 so it fits nine digits; for example,
            // a raw value of 1000000000 becomes 1 and is padded to 000000001.
            uint rnd1 = BitConverter.ToUInt32(rnd, 0) % 999999999;
            uint rnd2 = BitConverter.ToUInt32(rnd, 4) % 999999999;
            return rnd1.ToString("000000000") + "XX" + rnd2.ToString("000000000");
        }

        /// <summary>
        /// Concatenates the nonce, the time in local format with its numeric offset, and the
        /// application code, then encodes the text as ASCII, hashes it with SHA-1 and returns the
        /// 20-byte hash as 28 Base64 characters.
        /// </summary>
        private string AppIdDigest(String nonce, DateTime time, string codiceApp)
        {
            string appId = nonce + time.ToString(@"yyyy-MM-dd'T'HH\:mm\:ss") + TimeZoneUTC(time) + codiceApp;
            byte[] encoded = Encoding.ASCII.GetBytes(appId);
            byte[] digest;
            using (SHA1 sha1 = SHA1.Create())
            {
                digest = sha1.ComputeHash(encoded);
            }
            // Codifico base64
            return Convert.ToBase64String(digest);
        }

        /// <summary>
        /// Takes the local zone's offset at the given instant, so daylight saving applies per date.
        /// TimeSpan custom formats carry no sign, hence the explicit prefix; a zero offset gives
        /// +0000.
        /// </summary>
        private string TimeZoneUTC(DateTime time)
        {
            // the zone of DateTime.Now, signed: +0100, -0330
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(time);
            return (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hhmm");
        }

        /// <summary>
        /// Keys that Create looks up in the headers collection; saml is the switch and the others
        /// supply assertion values.
        /// </summary>
        private class HeadersKeys
        {
            public const string SAML = "saml";
            public const string CODICE_FISCALE_MEDICO = "CodiceFiscaleMedico";
            public const string RUOLO_MEDICO = "Ruolo";
            public const string NUMERO_REGIONALE_MEDICO = "NumeroRegionaleMedico";
            public const string CODICE_FISCALE_PAZIENTE = "CodiceFiscalePaziente";
            public const string CODICE_STRUTTURA = "CodiceStruttura";
            public const string DESCRIZIONE_STRUTTURA = "DescrizioneStruttura";
            public const string CONSENSO_PAZIENTE = "ConsensoPaziente";
            public const string OSCURA_DOCUMENTO = "OscuraDocumento";
        }
    }
}
