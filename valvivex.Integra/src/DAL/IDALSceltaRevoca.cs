/*
 * Declares storage for a patient's SceltaRevoca entries: save, update, remove one or all,
 * existence test, single and list reads, and reconciliation for a Medico. Single entries are named
 * by patient code plus a dataScelta DateTime, so that pair is what identifies one entry here.
 * Every member defaults its archive to PatientSummary.
 */
using System.Collections.Generic;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.CustomTypes;
using System;

namespace valvivex.Integra.DAL
{
    public interface IDALSceltaRevoca
    {
        void SaveSceltaRevocaPaziente(Paziente paziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        void UpdateSceltaRevocaPaziente(Paziente paziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        void RemoveSceltaRevocaPaziente(string codePaziente, DateTime dataScelta, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        void RemoveScelteRevocaPaziente(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        bool ExistsSceltaRevocaPaziente(string codePaziente, DateTime dataScelta, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        SceltaRevoca GetSceltaRevocaPaziente(string codePaziente, DateTime dataScelta, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        IList<SceltaRevoca> GetScelteRevochePaziente(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        /// <summary>
        /// pazienti is passed by ref, so an implementation can replace the caller's dictionary
        /// rather than only edit it; each Paziente maps to an AzioneAllineamentoScelta.
        /// </summary>
        void VerificaIscrizioni(Medico medico, ref Dictionary<Paziente, AzioneAllineamentoScelta> pazienti, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
    }
}
