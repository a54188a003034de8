/*
 * Completes DFDDAL's interface surface. Close releases the two shared handles held in Utils.oGB.
 * Each Patient Summary method hands its arguments to the matching clinical-record method of the
 * same class, so connection choice and data access follow that method's rules. Most other members
 * answer immediately with an empty collection, null, false, zero, DateTime.MinValue or no action,
 * and never touch the archive. The exceptions are GetAccessi and GetCatalogo, which read through
 * the flows component.
 */
using System;
using System.Collections.Generic;
using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.AttiClinici.BilanciDiSalute;
using valvivex.Integra.Model.AttiClinici.CertificatiINPS;
using valvivex.Integra.Model.AttiClinici.Vaccinazioni;
using valvivex.Integra.Model.CartellaClinica;
using valvivex.Integra.Model.Diabete;
using valvivex.Integra.Model.Liste;
using AttiClinici = valvivex.Integra.Model.AttiClinici;
using CustomTypes = valvivex.Integra.Model.CustomTypes;
using Prescrizione = valvivex.Integra.Model.AttiClinici.Prescrizione;
using Soggetti = valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.DAL.DFD
{
    /// <summary>
    /// Membri di IDAL: i metodi Patient Summary rimandano a quelli della cartella; le aree per cui l'archivio
    /// non ha dati rispondono come GetVaccinazioniAssistito e GetDispositiviMedici.
    /// </summary>
    public partial class DFDDAL
    {
        /// <summary>
        /// Chiude le sessioni aperte sull'archivio; la chiamata successiva si ricollega
        /// </summary>
        public void Close()
        {
            // Each handle is checked separately, so Close works when only one was opened, when
            // none was, or when Close runs twice.
            if (Utils.oGB.MyDB != null)
                Utils.oGB.MyDB.close();
            if (Utils.oGB.MyTB != null)
                Utils.oGB.MyTB.close();
            // Both globals are reset even if they were already null, so later null checks here and
            // elsewhere see the session as closed.
            Utils.oGB.MyDB = null;
            Utils.oGB.MyTB = null;
        }

        #region Patient Summary
        /// <summary>
        /// Like every PS method below, this passes ta through, so the target method decides whether
        /// to switch to the master archive and back.
        /// </summary>
        public AttoClinicoCollection GetAllergiePS(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetAllergie(codePaziente, ta);
        }

        public AttoClinicoCollection GetFarmacoTerapiePS(string codePaziente, bool soloAttiveECroniche, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetFarmacoTerapie(codePaziente, soloAttiveECroniche, ta);
        }

        public AttoClinicoCollection GetListaProblemiPS(string codePaziente, bool soloAttiviECronici, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetListaProblemi(codePaziente, soloAttiviECronici, ta);
        }

        public AttoClinicoCollection GetAccertamentiPS(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetAccertamenti(codePaziente, ta);
        }

        /// <summary>
        /// The result is whatever GetMonitoraggio returns for the patient and archive type; filters
        /// takes no part in the call.
        /// </summary>
        public AttoClinicoCollection GetMonitoraggioPS(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale, AttiClinici.PatientSummary.MonitoraggioFilter filters = null)
        {
            return GetMonitoraggio(codePaziente, ta);
        }

        /// <summary>
        /// GetVaccinazioniAssistito returns null, so callers get null here, not an empty
        /// collection.
        /// </summary>
        public AttoClinicoCollection GetVaccinazioniAssistitoPS(string codePaziente, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetVaccinazioniAssistito(codePaziente, DataInizio, DataFine, ta);
        }

        /// <summary>
        /// GetAccessiAssistito also returns null, so this result needs a null check before it is
        /// enumerated.
        /// </summary>
        public AttoClinicoCollection GetAccessiAssistitoPS(string codePaziente, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetAccessiAssistito(codePaziente, DataInizio, DataFine, ta);
        }

        /// <summary>
        /// Top is passed in the position GetEsitoEsamiDiLaboratorio names ultimeNRilevazioni; a
        /// null value is passed as null.
        /// </summary>
        public AttoClinicoCollection GetEsitoEsamiDiLaboratorioPS(string codePaziente, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), int? Top = default(int?), bool important = true, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetEsitoEsamiDiLaboratorio(codePaziente, DataInizio, DataFine, Top, important, ta);
        }

        public AttoClinicoCollection GetAccertamentiDiagnosticiPS(string codePaziente, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), int? ultimeNRilevazioni = default(int?), bool important = true, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetAccertamentiDiagnostici(codePaziente, DataInizio, DataFine, ultimeNRilevazioni, important, ta);
        }

        /// <summary>
        /// GetStatoPaziente fills a StatoPaziente from the motor-capacity data and converts it into
        /// a collection; it ignores ta and makes no connection switch.
        /// </summary>
        public AttoClinicoCollection GetStatoPazientePS(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetStatoPaziente(codePaziente, ta);
        }

        /// <summary>
        /// GetAnamnesiFamiliare builds the collection from the family-history narrative and, like
        /// GetStatoPaziente, neither reads ta nor reconnects.
        /// </summary>
        public AttoClinicoCollection GetAnamnesiFamiliarePS(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return GetAnamnesiFamiliare(codePaziente, ta);
        }

        /// <summary>
        /// A new empty collection is returned on each call, so callers can enumerate it without a
        /// null check and may add to it freely.
        /// </summary>
        public AttoClinicoCollection GetEsenzioniPS(string patientCode, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new AttoClinicoCollection();
        }

        /// <summary>
        /// This returns an empty collection, while the GetStiliDiVita overloads return null for the
        /// same kind of request.
        /// </summary>
        public AttoClinicoCollection GetStiliDiVitaPS(Soggetti.Paziente patient, Type[] filters, DateTime DataInizio = default(DateTime), DateTime DataFine = default(DateTime), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new AttoClinicoCollection();
        }
        #endregion

        #region Aree senza dati in questo archivio
        /// <summary>
        /// Always empty, whatever the doctor, age range, measurement or disease filters are.
        /// </summary>
        public PazientiCollection GetDatiAnagraficiPazientiByFilter(Soggetti.Medico medico, Tuple<int?, int?, DateTime?> PatientAgeRange, Tuple<Rilevazione[], int?> filters, Tuple<string[], bool> Diseases, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new PazientiCollection();
        }

        /// <summary>
        /// No action and no exception, so callers cannot tell from this call whether anything was
        /// stored.
        /// </summary>
        public void InsertPresaInCarico(Soggetti.Paziente paziente, CustomTypes.PresaInCarico presaInCarico, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
        }

        /// <summary>
        /// Consistent with InsertPresaInCarico doing nothing: no care-taking records ever come
        /// back.
        /// </summary>
        public PreseInCaricoCollection GetPreseInCarico(Soggetti.Paziente paziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new PreseInCaricoCollection();
        }

        /// <summary>
        /// A fresh List is returned, so callers may add to it without touching shared state.
        /// </summary>
        public IList<BilancioDiSalute> GetBilanciDiSalute(TipoCategoriaBilancioDiSalute tipoCategoriaBilancio, string titoloBilancio, DateTime dateFrom, DateTime dateTo, Soggetti.Medico medico, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new List<BilancioDiSalute>();
        }

        public IList<BilancioDiSalute> GetBilanciDiSaluteByCodiceInterno(TipoCategoriaBilancioDiSalute tipoBilancio, IList<string> codiciInterniBilanciList, DateTime fromDate, DateTime toDate, Soggetti.Medico medico, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new List<BilancioDiSalute>();
        }

        /// <summary>
        /// Null rather than an empty object, so callers must check before reading fields.
        /// </summary>
        public SchedaDiSorveglianza GetSchedaDiSorveglianza(string codiceBilancioDiSalute, string codiceFiscaleAssistito)
        {
            return null;
        }

        public CustomTypes.FlussiTelematici GetFlussi(CustomTypes.Periodo periodo, CustomTypes.FlussiTelematici.TipoFlusso[] flussiGenerati)
        {
            return null;
        }

        /// <summary>
        /// Both out strings must be set before returning; they are set to empty text, and false
        /// reports that no certificates were imported.
        /// </summary>
        public bool ImportaCertificatiINPS(List<CertificatoINPS> certificatiInps, out string msgAggRiepilogo, out string msgAggDettaglio)
        {
            msgAggRiepilogo = "";
            msgAggDettaglio = "";
            return false;
        }

        /// <summary>
        /// This overload and the next differ only in taking one date or a date range; both return
        /// an empty list.
        /// </summary>
        public List<OsservazioneDiabetica> GetMonitoraggioDiabetico(string codePaziente, DateTime dataUltimoInvio = new DateTime(), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new List<OsservazioneDiabetica>();
        }

        public List<OsservazioneDiabetica> GetMonitoraggioDiabetico(string codePaziente, DateTime dataMinRange, DateTime dataMaxRange, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new List<OsservazioneDiabetica>();
        }

        /// <summary>
        /// As with the monitoring overloads, neither form of GetAccertamentiDiabetici reads its
        /// dates or patient code.
        /// </summary>
        public List<OsservazioneDiabetica> GetAccertamentiDiabetici(string codePaziente, DateTime dataUltimoInvio = new DateTime(), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new List<OsservazioneDiabetica>();
        }

        public List<OsservazioneDiabetica> GetAccertamentiDiabetici(string codePaziente, DateTime dataMinRange, DateTime dataMaxRange, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new List<OsservazioneDiabetica>();
        }

        public List<OsservazioneDiabetica> GetAbitudiniDiVitaDiabetico(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new List<OsservazioneDiabetica>();
        }

        /// <summary>
        /// An empty list means no diabetic patients are reported for any doctor.
        /// </summary>
        public List<PazienteDiabetico> GetPazientiDiabete(Soggetti.Medico medico, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new List<PazienteDiabetico>();
        }

        /// <summary>
        /// DateTime.MinValue stands for "no onset date", since the return type cannot be null.
        /// </summary>
        public DateTime GetInsorgenzaDiabete(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return DateTime.MinValue;
        }

        /// <summary>
        /// Zero assisted patients for any combination of filters, which agrees with the three
        /// GetAssistitiPer methods returning empty lists.
        /// </summary>
        public int NumeroAssistiti(Soggetti.Medico medico, Tuple<int?, int?> PatientAgeRange, Tuple<Rilevazione[], int?> filters, Tuple<string[], bool> Diseases)
        {
            return 0;
        }

        public List<string> GetAssistitiPerEta(Soggetti.Medico medico, Tuple<int?, int?, DateTime?> PatientAgeRange)
        {
            return new List<string>();
        }

        public List<string> GetAssistitiPerRilevazioni(Soggetti.Medico medico, Tuple<int?, int?, DateTime?> PatientAgeRange, Tuple<Rilevazione[], int?> filters, int? LastDays)
        {
            return new List<string>();
        }

        public List<string> GetAssistitiPerProblemi(Soggetti.Medico medico, Tuple<int?, int?, DateTime?> PatientAgeRange, Tuple<string[], bool> Diseases)
        {
            return new List<string>();
        }

        /// <summary>
        /// Null for any period and any set of indicators.
        /// </summary>
        public Statistica GetStatistica(CustomTypes.Periodo periodo, Statistica.TipoIndicatore[] listaTipoIndicatore)
        {
            return null;
        }

        /// <summary>
        /// Delegates to GetVisite, which reads through the flows component without calling
        /// ConnectMaster or ConnectCurrentDb, so the connection currently open is used.
        /// </summary>
        public List<Accesso> GetAccessi(DateTime DataInizio, DateTime DataFine, Soggetti.Medico medico)
        {
            return GetVisite(DataInizio, DataFine, medico);
        }

        /// <summary>
        /// Same data as GetCatalogoVaccinazioni: both read the vaccination catalogue through the
        /// flows component.
        /// </summary>
        public List<Model.Entita.ID> GetCatalogo()
        {
            return GetCatalogoVaccinazioni();
        }

        public List<Vaccinazione> GetLibrettoVaccinaleAssistito(string codePaziente)
        {
            return new List<Vaccinazione>();
        }

        /// <summary>
        /// Saving and updating vaccinations do nothing, which matches GetLibrettoVaccinaleAssistito
        /// always returning an empty list.
        /// </summary>
        public void SaveVaccinazione(string codePaziente, Vaccinazione vaccinazione)
        {
        }

        public void UpdateVaccinazione(Vaccinazione vaccinazione)
        {
        }

        /// <summary>
        /// Empty for any doctor and any date range.
        /// </summary>
        public List<Vaccinazione> GetVaccinazioniRendicontate(string cfMedico, DateTime dataInizio = default(DateTime), DateTime dataFine = default(DateTime))
        {
            return new List<Vaccinazione>();
        }

        /// <summary>
        /// The filter is not read; a new empty VaccinazioneCollection comes back on each call.
        /// </summary>
        public VaccinazioneCollection GetVaccinazioni(FiltroVaccinazione filtri)
        {
            return new VaccinazioneCollection();
        }

        /// <summary>
        /// The doctor-based overload returns null, as does the patient-based one in the main class
        /// file.
        /// </summary>
        public Model.Liste.StiliDiVita GetStiliDiVita(Soggetti.Medico medico, Type[] filtri, DateTime dataInizio = default(DateTime), DateTime dataFine = default(DateTime), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return null;
        }

        /// <summary>
        /// The prescription is not stored, and the method raises no error.
        /// </summary>
        public void SavePrescrizione(Prescrizione.Prescrizione prescrizione, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
        }
        #endregion
    }
}
