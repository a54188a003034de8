/*
 * Declares the import of a report from a CDA XML document.
 */
using System.Collections.Generic;
using valvivex.Integra.Model.Referto;
using valvivex.Integra.Model.Logs;
using valvivex.Integra.Model.Soggetti;
using System.Xml.Linq;
using valvivex.Integra.Model.Commons;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.CustomTypes;

namespace valvivex.Integra.DAL
{
    public interface IDALEsitiReferti
    {
        /// <summary>
        /// Exam and analyte code systems come as two separate lists, and the archive defaults to
        /// Attivo.
        /// </summary>
        void ImportaRefertoFromCDA(XDocument DocumentoCDA, List<string> codesSystemEsame,
            List<string> codesSystemAnalita, TipoArchivioClinico ta = TipoArchivioClinico.Attivo);
    }
}
