/*
 * Declares the reads that return each section of a patient's summary as an AttoClinicoCollection.
 * Most methods take a patient code string; GetStiliDiVitaPS takes a Paziente object instead. Every
 * method takes a TipoArchivioClinico that defaults to PatientSummary, so callers name it only to
 * read from another archive. Omitted date bounds arrive as default(DateTime), which is
 * DateTime.MinValue. Omitted counts arrive as null, and how an implementation reads either is up
 * to it.
 */
using System;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.DAL
{
    public interface IDALPatientSummary
    {
        AttoClinicoCollection GetAllergiePS(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        /// <summary>
        /// The boolean has no default and comes before ta, so each caller must pass it explicitly,
        /// while ta stays optional.
        /// </summary>
        AttoClinicoCollection GetFarmacoTerapiePS(string codePaziente, bool soloAttiveECroniche, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetListaProblemiPS(string codePaziente, bool soloAttiviECronici, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetAccertamentiPS(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        /// <summary>
        /// filters defaults to null and is the only parameter here typed through the
        /// Model.AttiClinici.PatientSummary namespace path.
        /// </summary>
        AttoClinicoCollection GetMonitoraggioPS(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary, Model.AttiClinici.PatientSummary.MonitoraggioFilter filters = null);
        AttoClinicoCollection GetVaccinazioniAssistitoPS(string codePaziente, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetAccessiAssistitoPS(string codePaziente, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        /// <summary>
        /// Top defaults to null and important to true; both come before ta, so changing ta
        /// positionally means also supplying them, or else using a named argument.
        /// </summary>
        AttoClinicoCollection GetEsitoEsamiDiLaboratorioPS(string codePaziente, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), int? Top = default(int?), bool important = true, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetAccertamentiDiagnosticiPS(string codePaziente, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), int? ultimeNRilevazioni = default(int?), bool important = true, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetEsenzioniPS(string patientCode, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        /// <summary>
        /// Unlike its neighbours this takes a Paziente and a Type array with no default, so the
        /// filters must always be supplied.
        /// </summary>
        AttoClinicoCollection GetStiliDiVitaPS(Paziente patient, Type[] filters, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetStatoPazientePS(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetAnamnesiFamiliarePS(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetAssensoDonazioneOrgani(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetDispositiviMedici(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetInterventi(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        AttoClinicoCollection GetStoriaGravidanze(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
    }
}
