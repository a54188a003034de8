/*
 * Reads an HL7 v3 laboratory report held in an XDocument. ReadHeader fills a CDAItems with the
 * patient id, document id, effective time and two prescription numbers, and it can be called at
 * any time. ReadExamination shares one lazily evaluated enumerator built in the constructor. Each
 * call advances it by one examination, so examinations are read once, in document order, and
 * reading them again needs a new instance. Item flattens each examination and each analyte into a
 * CDAItems, where a missing key marks an absent element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using valvivex.CDA.Reader;
using valvivex.CDA.Reader.PublicCatalogs;

namespace valvivex.CDA.Data
{
    /// <summary>
    /// Lettura di un referto di laboratorio HL7 CDA R2: intestazione, poi gli esami uno alla volta
    /// </summary>
    public class CDALaboratoryReportData
    {
        private static readonly XNamespace Hl7 = "urn:hl7-org:v3";
        /// <summary>
        /// Each OID is matched against an id's root attribute; that id's extension carries the
        /// value.
        /// </summary>
        private const string OidCodiceFiscale = "2.16.840.1.113883.2.9.4.3.2";
        private const string OidRicettaSSN = "2.16.840.1.113883.2.9.4.3.8";
        private const string OidRicettaElettronica = "2.16.840.1.113883.2.9.4.3.9";

        private readonly XDocument document;
        private readonly IEnumerator<XElement> examinations;

        public CDALaboratoryReportData(XDocument doc)
        {
            // Only elements under structuredBody count. Nested organizers become examinations of
            // their own, and observations under another observation are skipped.
            document = doc;
            // Ogni organizer e ogni observation esterna a organizer e observation, in ordine di documento
            examinations = doc.Descendants(Hl7 + "structuredBody").Descendants()
                .Where(e => e.Name == Hl7 + "organizer" || (e.Name == Hl7 + "observation"
                    && !e.Ancestors().Any(a => a.Name == Hl7 + "organizer" || a.Name == Hl7 + "observation")))
                .GetEnumerator();
        }

        public void ReadHeader(out CDAItems header, out string dataStampa, out string dataRicezione)
        {
            XElement root = document.Root;
            header = new CDAItems();
            header.Add(DocumentHeaderFields.Patient_CF, Extension(root.Elements(Hl7 + "recordTarget").Elements(Hl7 + "patientRole"), OidCodiceFiscale));
            XElement id = root.Element(Hl7 + "id");
            // The extension is preferred and the root is the fallback; a missing id leaves
            // Document_Id unset.
            header.Add(DocumentHeaderFields.Document_Id, id == null ? null : (string)id.Attribute("extension") ?? (string)id.Attribute("root"));
            header.Add(DocumentHeaderFields.Document_EffectiveTime, (string)root.Element(Hl7 + "effectiveTime")?.Attribute("value"));
            IEnumerable<XElement> order = root.Elements(Hl7 + "inFulfillmentOf").Elements(Hl7 + "order");
            header.Add(OID.NumeroRicettaElettronico, Extension(order, OidRicettaElettronica));
            header.Add(OID.NumeroRicettaSSN, Extension(order, OidRicettaSSN));

            // Gives an empty string when effectiveTime has no value, through GetByKey's default.
            dataStampa = header.GetByKey(DocumentHeaderFields.Document_EffectiveTime).Value;
            dataRicezione = "";
        }

        /// <summary>
        /// Esame successivo, con i suoi analiti se e' un organizer; false a esami finiti
        /// </summary>
        public bool ReadExamination(out CDAItems examination, out List<CDAItems> analytes, out string dataStampa, out string dataRicezione)
        {
            // Computed on every call, including the final one that returns false.
            dataStampa = (string)document.Root.Element(Hl7 + "effectiveTime")?.Attribute("value") ?? "";
            dataRicezione = "";
            // After the end, MoveNext keeps returning false, so later calls also return false with
            // null outputs.
            if (!examinations.MoveNext())
            {
                examination = null;
                analytes = null;
                return false;
            }

            XElement e = examinations.Current;
            examination = Item(e);
            // Only direct component/observation children become analytes; a standalone observation
            // with no such children yields an empty list, not null.
            analytes = e.Elements(Hl7 + "component").Elements(Hl7 + "observation").Select(Item).ToList();
            return true;
        }

        private static string Extension(IEnumerable<XElement> owners, string oid)
        {
            // Returns the first id with that root, or null when there is none, which Add then
            // skips.
            return owners.Elements(Hl7 + "id").Where(i => (string)i.Attribute("root") == oid).Select(i => (string)i.Attribute("extension")).FirstOrDefault();
        }

        private static CDAItems Item(XElement e)
        {
            CDAItems item = new CDAItems();
            XElement code = e.Element(Hl7 + "code");
            item.Add(ExaminationFields.Code, (string)code?.Attribute("code"));
            item.Add(ExaminationFields.Description, (string)code?.Attribute("displayName"));

            XElement value = e.Element(Hl7 + "value");
            if (value != null)
                item.Add(ExaminationFields.Result, (string)value.Attribute("value") ?? (string)value.Attribute("code") ?? (value.Value != "" ? value.Value : null));
            item.Add(ExaminationFields.UnitOfMeasure, (string)value?.Attribute("unit"));
            item.Add(ExaminationFields.AbnormalFlag, (string)e.Element(Hl7 + "interpretationCode")?.Attribute("code"));

            // Only the first referenceRange and observationRange are read; low and high each stay
            // unset when missing.
            XElement range = e.Element(Hl7 + "referenceRange")?.Element(Hl7 + "observationRange")?.Element(Hl7 + "value");
            item.Add(ExaminationFields.LowValueObservationRange, (string)range?.Element(Hl7 + "low")?.Attribute("value"));
            item.Add(ExaminationFields.HighValueObservationRange, (string)range?.Element(Hl7 + "high")?.Attribute("value"));
            return item;
        }
    }
}
