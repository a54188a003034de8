/*
 * Maps a pair of ASL code and operation name to the HTTPS endpoint and SOAP action used to call
 * that operation, from a sixty-row table that the constructor builds and nothing changes
 * afterwards. Six ASL codes are listed, ba, bt, br, fg, le and ta, each with the same ten
 * operations, and each pair appears exactly once. Within one operation the SOAP action is the same
 * for every ASL; only the endpoint path changes, through a segment formed from asl plus the code.
 * Exist and Resolve apply the same exact match on both fields, so Resolve returns values exactly
 * when Exist returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace valvivex.CareMap.Proxy.Client
{
    /// <summary>
    /// Unlike the SISS registry, both lookups here filter on the ASL code as well as on the
    /// operation name.
    /// </summary>
    public class SistServiceRegistryLive : IServiceRegistry
    {
        /// <summary>
        /// Each row is (ASL code, operation name, endpoint, SOAP action), read as Item1 to Item4;
        /// nothing outside the constructor adds or removes rows.
        /// </summary>
        private readonly List<Tuple<string, string, string, string>> registry = new List<Tuple<string, string, string, string>>();

        /// <summary>
        /// Four services sit behind each ASL path. AAAService answers getRuoliStruttureOperatore,
        /// and AAGCService the three list operations. IDocumentService takes addDocument and
        /// updateDocument, and IGestoreConsensoService the consent, closure, agreements and
        /// disclosure operations.
        /// </summary>
        public SistServiceRegistryLive()
        {
            //ASl serviceIdentifier endpoint soapAction
            registry.Add(new Tuple<string, string, string, string>("ba", "getRuoliStruttureOperatore", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/AAAService", @"urn:sist:pddsasl:bindings:1.0:AAAPortType#getRuoliStruttureOperatore"));
            // getListaAssistitiMedico, getElencoAssistibiliPianoECare and
            // setElencoAssistibiliPianoECare share one AAGCService endpoint per ASL, so only the
            // SOAP action tells these operations apart.
            registry.Add(new Tuple<string, string, string, string>("ba", "getListaAssistitiMedico", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getListaAssistitiMedico"));
            registry.Add(new Tuple<string, string, string, string>("ba", "getElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("ba", "setElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#setElencoAssistibiliPianoECare"));
            // The ba block lists the consent rows before the document rows, unlike the other five
            // blocks; order has no effect on lookups because no pair is repeated.
            registry.Add(new Tuple<string, string, string, string>("ba", "setConsensoPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setConsensoPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("ba", "setChiusuraPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setChiusuraPianoECare"));
            // addDocument and updateDocument share the IDocumentService endpoint and differ only
            // in their actions.
            registry.Add(new Tuple<string, string, string, string>("ba", "addDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/addDocument"));
            registry.Add(new Tuple<string, string, string, string>("ba", "updateDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/updateDocument"));
            // getAgreements and setDisclosure share IGestoreConsensoService with the consent and
            // closure rows, so four of the ten operations go to one endpoint.
            registry.Add(new Tuple<string, string, string, string>("ba", "getAgreements", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/getAgreements"));
            registry.Add(new Tuple<string, string, string, string>("ba", "setDisclosure", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslba/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setDisclosure"));
            // Every block from here on follows one order and differs from the previous block only
            // in the ASL code and the matching path segment; for example, bt maps to the aslbt
            // path.
            registry.Add(new Tuple<string, string, string, string>("bt", "getRuoliStruttureOperatore", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/AAAService", @"urn:sist:pddsasl:bindings:1.0:AAAPortType#getRuoliStruttureOperatore"));
            registry.Add(new Tuple<string, string, string, string>("bt", "getListaAssistitiMedico", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getListaAssistitiMedico"));
            registry.Add(new Tuple<string, string, string, string>("bt", "getElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("bt", "setElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#setElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("bt", "addDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/addDocument"));
            registry.Add(new Tuple<string, string, string, string>("bt", "updateDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/updateDocument"));
            // Within bt the consent and closure rows follow the document rows; Resolve finds them
            // by key, not by position.
            registry.Add(new Tuple<string, string, string, string>("bt", "setConsensoPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setConsensoPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("bt", "setChiusuraPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setChiusuraPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("bt", "getAgreements", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/getAgreements"));
            registry.Add(new Tuple<string, string, string, string>("bt", "setDisclosure", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbt/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setDisclosure"));
            // Adding an ASL means adding all ten rows. A missing row makes Exist return false and
            // Resolve return nulls for that pair only, while the other operations of the same ASL
            // keep resolving.
            registry.Add(new Tuple<string, string, string, string>("br", "getRuoliStruttureOperatore", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/AAAService", @"urn:sist:pddsasl:bindings:1.0:AAAPortType#getRuoliStruttureOperatore"));
            registry.Add(new Tuple<string, string, string, string>("br", "getListaAssistitiMedico", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getListaAssistitiMedico"));
            registry.Add(new Tuple<string, string, string, string>("br", "getElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("br", "setElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#setElencoAssistibiliPianoECare"));
            // Document rows for br reuse the same SOAP actions as every other ASL; only the aslbr
            // path segment changes.
            registry.Add(new Tuple<string, string, string, string>("br", "addDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/addDocument"));
            registry.Add(new Tuple<string, string, string, string>("br", "updateDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/updateDocument"));
            registry.Add(new Tuple<string, string, string, string>("br", "setConsensoPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setConsensoPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("br", "setChiusuraPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setChiusuraPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("br", "getAgreements", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/getAgreements"));
            registry.Add(new Tuple<string, string, string, string>("br", "setDisclosure", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslbr/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setDisclosure"));
            // When a block is copied for a new code, both the first field and the path segment
            // must change together, or the rows would resolve to another ASL's path.
            registry.Add(new Tuple<string, string, string, string>("fg", "getRuoliStruttureOperatore", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/AAAService", @"urn:sist:pddsasl:bindings:1.0:AAAPortType#getRuoliStruttureOperatore"));
            registry.Add(new Tuple<string, string, string, string>("fg", "getListaAssistitiMedico", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getListaAssistitiMedico"));
            registry.Add(new Tuple<string, string, string, string>("fg", "getElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("fg", "setElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#setElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("fg", "addDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/addDocument"));
            registry.Add(new Tuple<string, string, string, string>("fg", "updateDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/updateDocument"));
            registry.Add(new Tuple<string, string, string, string>("fg", "setConsensoPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setConsensoPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("fg", "setChiusuraPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setChiusuraPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("fg", "getAgreements", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/getAgreements"));
            registry.Add(new Tuple<string, string, string, string>("fg", "setDisclosure", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslfg/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setDisclosure"));
            // Codes are matched with case-sensitive equality, so an asl of LE finds none of these
            // lower-case rows.
            registry.Add(new Tuple<string, string, string, string>("le", "getRuoliStruttureOperatore", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/AAAService", @"urn:sist:pddsasl:bindings:1.0:AAAPortType#getRuoliStruttureOperatore"));
            registry.Add(new Tuple<string, string, string, string>("le", "getListaAssistitiMedico", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getListaAssistitiMedico"));
            registry.Add(new Tuple<string, string, string, string>("le", "getElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("le", "setElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#setElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("le", "addDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/addDocument"));
            registry.Add(new Tuple<string, string, string, string>("le", "updateDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/updateDocument"));
            registry.Add(new Tuple<string, string, string, string>("le", "setConsensoPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setConsensoPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("le", "setChiusuraPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setChiusuraPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("le", "getAgreements", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/getAgreements"));
            registry.Add(new Tuple<string, string, string, string>("le", "setDisclosure", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslle/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setDisclosure"));
            // ta is the last block; with six blocks of ten the table holds sixty rows, and each
            // lookup searches them linearly.
            registry.Add(new Tuple<string, string, string, string>("ta", "getRuoliStruttureOperatore", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/AAAService", @"urn:sist:pddsasl:bindings:1.0:AAAPortType#getRuoliStruttureOperatore"));
            registry.Add(new Tuple<string, string, string, string>("ta", "getListaAssistitiMedico", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getListaAssistitiMedico"));
            registry.Add(new Tuple<string, string, string, string>("ta", "getElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#getElencoAssistibiliPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("ta", "setElencoAssistibiliPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/AAGCService", @"urn:sist:pddsasl:bindings:1.0:AAGCPortType#setElencoAssistibiliPianoECare"));
            // In every block the endpoints share the same HTTPS host and port; the ASL is told
            // apart only by the path.
            registry.Add(new Tuple<string, string, string, string>("ta", "addDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/addDocument"));
            registry.Add(new Tuple<string, string, string, string>("ta", "updateDocument", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/IDocumentService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/updateDocument"));
            registry.Add(new Tuple<string, string, string, string>("ta", "setConsensoPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setConsensoPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("ta", "setChiusuraPianoECare", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setChiusuraPianoECare"));
            registry.Add(new Tuple<string, string, string, string>("ta", "getAgreements", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/getAgreements"));
            // This row closes the ta block; once the constructor returns, the list is only read.
            registry.Add(new Tuple<string, string, string, string>("ta", "setDisclosure", @"https://pdd-virtasl.rmmg.rsr.rupar.puglia.it:8181/aslta/IGestoreConsensoService", @"http://www.sist.puglia.it/Schemas/PDD_SIST/SCATEL/FSE/setDisclosure"));
        }

        /// <summary>
        /// Returns true only when one row matches both the ASL code and the operation name; an
        /// operation known for other ASLs but not for this one yields false.
        /// </summary>
        public bool Exist(string asl, string serviceIdentifier)
        {
            // Uses ordinal, case-sensitive string equality, and a null asl or identifier never
            // matches, since no row holds null.
            return registry.Any(r => r.Item1 == asl && r.Item2 == serviceIdentifier);
        }

        /// <summary>
        /// Gives the endpoint and SOAP action for the pair; for example, ("bt", "addDocument")
        /// yields the IDocumentService endpoint under the aslbt path with the shared addDocument
        /// action.
        /// </summary>
        public Tuple<string, string> Resolve(string asl, string serviceIdentifier)
        {
            // Uses the same predicate as Exist, so both methods agree on what is registered;
            // FirstOrDefault returns null when nothing matches.
            var record = registry.FirstOrDefault(r => r.Item1 == asl && r.Item2 == serviceIdentifier);
            // A miss yields a Tuple of two nulls, not an exception, so callers must check Exist
            // first or test Item1 before using it as an address.
            return new Tuple<string, string>(record?.Item3, record?.Item4);
        }
    }
}
