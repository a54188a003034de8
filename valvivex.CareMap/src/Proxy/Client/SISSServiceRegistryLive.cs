/*
 * Holds a fixed table that maps a service identifier to an HTTP endpoint and a SOAP action. The
 * constructor fills the table once, and after that it is only read by the two lookups. Every row
 * leaves the first field, the ASL code, empty, and both lookups ignore the asl argument, so a
 * service resolves the same way for any ASL. Exist answers whether an identifier is known. Resolve
 * returns the endpoint and action of the first row with that identifier, or a pair of nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace valvivex.CareMap.Proxy.Client
{
    /// <summary>
    /// Implements IServiceRegistry with the default access of a top-level class, so only code in
    /// this assembly can create it.
    /// </summary>
    class SISSServiceRegistryLive : IServiceRegistry
    {
        /// <summary>
        /// Each row is (ASL code, service identifier, endpoint, SOAP action), read through Item1 to
        /// Item4; nothing but the constructor adds to the list.
        /// </summary>
        private readonly List<Tuple<string, string, string, string>> registry = new List<Tuple<string, string, string, string>>();

        /// <summary>
        /// Every endpoint shares one local host and port and differs only in its path.
        /// </summary>
        public SISSServiceRegistryLive()
        {
            //ASL serviceIdentifier endpoint soapAction
            registry.Add(new Tuple<string, string, string, string>("", "ICCE.identificaCittadinoEsteso", @"http://127.0.0.1:8000/identificaCittadinoEsteso", @"http://www.crs.lombardia.it/schemas/DCSanita/ICCE/2017-01/identificaCittadinoEsteso/"));
            registry.Add(new Tuple<string, string, string, string>("", "GCI.verificaConsenso", @"http://127.0.0.1:8000/verificaConsenso", @"http://www.crs.lombardia.it/schemas/DCSanita/GCI/2007-01/verificaConsenso/"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.verificaArruolabilita", @"http://127.0.0.1:8000/verificaArruolabilita", @"http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/verificaArruolabilita/"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.ottieniPatologieSecondarie", @"http://127.0.0.1:8000/ottieniPatologieSecondarie", @"http://www.crs.lombardia.it/schemas/DCSanita/GPC/2018-01/ottieniPatologieSecondarie/"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.prenotaArruolamento", @"http://127.0.0.1:8000/prenotaArruolamento", @"http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/prenotaArruolamento/"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.rifiutaArruolamento", @"http://127.0.0.1:8000/rifiutaArruolamento", @"http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/rifiutaArruolamento"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.prendiInCarico", @"http://127.0.0.1:8000/prendiInCarico", @"http://www.crs.lombardia.it/schemas/GPC/2017-01/prendiInCarico"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.consultaStato", @"http://127.0.0.1:8000/consultaStato", @"http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/consultaStato"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.aggiornaPAI", @"http://127.0.0.1:8000/aggiornaPAI", @"http://www.crs.lombardia.it/schemas/GPC/2017-01/aggiornaPAI"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.disarruola", @"http://127.0.0.1:8000/disarruola", @"http://www.crs.lombardia.it/schemas/GPC/2017-01/disarruola"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.verificaPresaInCaricoAttiva", @"http://127.0.0.1:8000/verificaPresaInCaricoAttiva", @"http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/verificaPresaInCaricoAttiva"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.sostituisciPAI", @"http://127.0.0.1:8000/sostituisciPAI", @"http://www.crs.lombardia.it/schemas/GPC/2017-01/sostituisciPAI"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.annullaPAI", @"http://127.0.0.1:8000/annullaPAI", @"http://www.crs.lombardia.it/schemas/GPC/2017-01/annullaPAI"));
            // This row repeats the GPC.prendiInCarico identifier of an earlier row; since Resolve
            // takes the first match, lookups of that identifier return the earlier row's endpoint
            // and action, not this one's.
            registry.Add(new Tuple<string, string, string, string>("", "GPC.prendiInCarico", @"http://127.0.0.1:8000/archiviaDocumenti", @"http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/prendiInCarico"));
            registry.Add(new Tuple<string, string, string, string>("", "GPC.annullaArruolamento", @"http://127.0.0.1:8000/annullaArruolamento", @"http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/annullaArruolamento"));
            registry.Add(new Tuple<string, string, string, string>("", "SA.rilevaCartaCittadino", @"http://127.0.0.1:8000/rilevaCartaCittadino", @"http://www.crs.lombardia.it/schemas/CRS-SISS/SA/2009-01/rilevaCartaCittadino"));
            registry.Add(new Tuple<string, string, string, string>("", "SA.ottieniCredenzialeInChiaro", @"http://127.0.0.1:8000/ottieniCredenzialeInChiaro", @"http://www.crs.lombardia.it/schemas/CRS-SISS/SA/2005-01/ottieniCredenzialeInChiaro"));
            registry.Add(new Tuple<string, string, string, string>("", "SA.firmaEMarcaDocumenti", @"http://127.0.0.1:8000/firmaEMarcaDocumenti", @"http://www.crs.lombardia.it/schemas/CRS-SISS/SA/2009-01/firmaEMarcaDocumenti/"));
            registry.Add(new Tuple<string, string, string, string>("", "DCE.validaFlusso", @"http://127.0.0.1:8000/validaFlusso", @"http://www.crs.lombardia.it/schemas/DCSanita/DCE/2017-11/validaFlusso/"));
            registry.Add(new Tuple<string, string, string, string>("", "RP.archiviaDocumenti", @"http://127.0.0.1:8000/archiviaDocumenti", @"http://www.crs.lombardia.it/schemas/CSLS/RP/2013-02/archiviaDocumenti/"));
            registry.Add(new Tuple<string, string, string, string>("", "RP.aggiornaURIDocumento", @"http://127.0.0.1:8000/aggiornaURIDocumento", @"http://www.crs.lombardia.it/schemas/CSLS/RP/2009-01/aggiornaURIDocumento/"));

        }

        public bool Exist(string asl, string serviceIdentifier)
        {
            // Compares only Item2 with ordinal, case-sensitive string equality, so the asl
            // argument has no effect, and a null identifier matches nothing because no row has a
            // null identifier.
            return registry.Any(r => r.Item2 == serviceIdentifier);
        }

        public Tuple<string, string> Resolve(string asl, string serviceIdentifier)
        {
            // FirstOrDefault scans in insertion order and yields null when nothing matches, for
            // example for an identifier written in a different letter case.
            var record = registry.FirstOrDefault(r => r.Item2 == serviceIdentifier);
            // The null-conditional access turns a miss into a Tuple of two nulls rather than an
            // exception, so callers must check Exist first or test the items before use.
            return new Tuple<string, string>(record?.Item3, record?.Item4);
        }
    }
}
