/*
 * Contract for reading a patient's clinical diary sections, such as allergies, drug therapies,
 * problem list, tests, monitoring, vaccinations, accesses and lab results, each returned as an
 * AttoClinicoCollection and each taking an archive type that defaults to Cartella.
 */
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Liste;
using System;

namespace valvivex.Integra.DAL
{
    public interface IDALDiarioClinico
    {
        AttoClinicoCollection GetAllergie(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// Unlike GetAllergie, this and GetListaProblemi require a bool filter flag with no
        /// default.
        /// </summary>
        AttoClinicoCollection GetFarmacoTerapie(string codePaziente, bool soloAttiveECroniche, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        AttoClinicoCollection GetListaProblemi(string codePaziente, bool soloAttiviECronici, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        AttoClinicoCollection GetAccertamenti(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        AttoClinicoCollection GetMonitoraggio(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// Both dates default to new DateTime(), which is DateTime.MinValue, so a caller that omits
        /// them passes that value for start and end.
        /// </summary>
        AttoClinicoCollection GetVaccinazioniAssistito(string codePaziente, DateTime DataInizio = new DateTime(), DateTime DataFine = new DateTime(), TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        AttoClinicoCollection GetAccessiAssistito(string codePaziente, DateTime DataInizio = new DateTime(), DateTime DataFine = new DateTime(), TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// Top is nullable and defaults to null, and important defaults to true when omitted.
        /// </summary>
        AttoClinicoCollection GetEsitoEsamiDiLaboratorio(string codePaziente, DateTime DataInizio = new DateTime(), DateTime DataFine = new DateTime(), int? Top = null, bool important = true, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// Same shape as GetEsitoEsamiDiLaboratorio, but the nullable count is named
        /// ultimeNRilevazioni, which matters for named-argument calls.
        /// </summary>
        AttoClinicoCollection GetAccertamentiDiagnostici(string codePaziente, DateTime DataInizio = new DateTime(), DateTime DataFine = new DateTime(), int? ultimeNRilevazioni = null, bool important = true, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
    }
}
