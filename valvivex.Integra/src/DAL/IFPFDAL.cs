/*
 * Merges the listed DAL interfaces into one contract, so a single object can serve all of them,
 * and adds DisableSISSFPF for a Medico.
 */
using valvivex.Integra.Model.AttiClinici.Vaccinazioni;
using valvivex.Integra.Model.Catalog;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.Entita;

namespace valvivex.Integra.DAL
{
    /// <summary>
    /// Implementers must satisfy all 23 inherited interfaces, including both IDALEsenzioni and
    /// IDALEsenzione.
    /// </summary>
    public interface IFPFDAL : IDAL, IDALAnagrafica, IDALDiarioClinico, IDALBilanciDiSalute, IDALEsenzioni, IDALEsenzione, IDALSceltaRevoca, IDALUtenti, IDALFlussiInformativi, IDALAgenda, IDALCertificatiMalattia, IDALDiabete, IDALStatistiche, IDALPrestazioniExtra, IDALAccessi, IDALVaccinazioni, IDALStiliDiVita, IDALStatoPaziente, IDALAnamnesi, IDALPatientSummary, IDALPrescrizioni, IDALEsitiReferti, IDALCatalogo
    {
        void DisableSISSFPF(Medico medico);
    }
}
