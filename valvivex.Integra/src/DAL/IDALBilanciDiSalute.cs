/*
 * Contract for reading BilancioDiSalute lists for a Medico within a date window, either by
 * category and title or by a list of internal codes, and for fetching one SchedaDiSorveglianza.
 */
using valvivex.Integra.Model.AttiClinici.BilanciDiSalute;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Soggetti;
using System.Collections.Generic;

namespace valvivex.Integra.DAL
{
    public interface IDALBilanciDiSalute
    {
        IList<BilancioDiSalute> GetBilanciDiSalute(
            TipoCategoriaBilancioDiSalute tipoCategoriaBilancio, string titoloBilancio, System.DateTime dateFrom, System.DateTime dateTo, Medico medico, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);


        IList<BilancioDiSalute> GetBilanciDiSaluteByCodiceInterno(
            TipoCategoriaBilancioDiSalute tipoBilancio, IList<string> codiciInterniBilanciList, System.DateTime fromDate, System.DateTime toDate, 
            Medico medico, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);

        /// <summary>
        /// Unlike the two list queries, takes no Medico, date range or archive type, only a code
        /// and a patient fiscal code.
        /// </summary>
        SchedaDiSorveglianza GetSchedaDiSorveglianza(string codiceBilancioDiSalute, string codiceFiscaleAssistito);


    }
}
