/*
 * Contract for reading, creating, updating and removing patient records, their contacts (Recapiti)
 * and their PresaInCarico entries. Every member except DecodificaDaCodiceISTAT takes a
 * TipoArchivioClinico that defaults to Cartella when the caller omits it, so an implementation
 * receives the archive type on each call.
 */
using valvivex.Integra.Model.AttiClinici.BilanciDiSalute;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;
using System;
using System.Collections.Generic;

namespace valvivex.Integra.DAL
{
    public interface IDALAnagrafica
    {
        List<string> GetCodiceFiscalePazienti(Medico medico, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        PazientiCollection GetPazienti(Medico medico, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        PazientiCollection GetDatiAnagraficiPazienti(Medico medico, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);

        /// <summary>
        /// The tuple items are positional: PatientAgeRange holds two nullable ints and a nullable
        /// DateTime, filters pairs a Rilevazione array with a nullable int, and Diseases pairs a
        /// string array with a Boolean flag.
        /// </summary>
        PazientiCollection GetDatiAnagraficiPazientiByFilter(
            Medico medico,
            Tuple<int?, int?, DateTime?> PatientAgeRange,
            Tuple<Rilevazione[], int?> filters,
            Tuple<string[], Boolean> Diseases,
            TipoArchivioClinico ta = TipoArchivioClinico.Cartella);

        /// <summary>
        /// Paziente is passed by ref, so the implementation may replace the caller's object
        /// reference, while the bool reports the outcome.
        /// </summary>
        bool TryGetPaziente(ref Paziente paziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// The two overloads look a patient up either by fiscal code or by surname, name and birth
        /// date; being out, codePaziente is always assigned before return.
        /// </summary>
        bool TryGetCodePaziente(string codiceFiscalePaziente, out string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        bool TryGetCodePaziente(string cognome, string nome, DateTime dataNascita, out string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        Paziente GetPaziente(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// Same save as the next overload, but also hands back the patient code through an out
        /// parameter.
        /// </summary>
        void SaveAnagraficaPaziente(Paziente paziente, out string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        void SaveAnagraficaPaziente(Paziente paziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        void UpdateAnagraficaPaziente(Paziente paziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        void RemoveAnagraficaPaziente(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// These two overloads use the same two lookup keys as TryGetCodePaziente.
        /// </summary>
        bool ExistsAnagraficaPaziente(string codiceFiscalePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        bool ExistsAnagraficaPaziente(string cognome, string nome, DateTime dataNascita, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        string DecodificaDaCodiceISTAT(string code);
        void InsertPresaInCarico(Paziente paziente, PresaInCarico presaInCarico, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        PreseInCaricoCollection GetPreseInCarico(Paziente paziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        RecapitiCollection GetRecapitiPaziente(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        void SaveRecapitiPaziente(string codePaziente, RecapitiCollection recapiti, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
    }
}
