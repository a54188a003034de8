/*
 * Declares the data-access contract for patient exemptions. IDALEsenzione covers saving, updating,
 * removing and checking single exemptions by patient code. IDALEsenzioni adds checks run for a
 * doctor.
 */
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model;
using valvivex.Integra.Model.Logs;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.Exceptions;
using valvivex.Integra.Model.Commons;

namespace valvivex.Integra.DAL
{
    public interface IDALEsenzione
    {
        /// <summary>
        /// Each operation defaults to the Attivo clinical archive unless another
        /// TipoArchivioClinico is passed.
        /// </summary>
        void SaveEsenzionePaziente(string codePaziente, Esenzione esenzione, TipoArchivioClinico ta = TipoArchivioClinico.Attivo);
        void UpdateEsenzionePaziente(string codePaziente, Esenzione esenzione, TipoArchivioClinico ta = TipoArchivioClinico.Attivo);
        void RemoveEsenzionePaziente(string codePaziente, Esenzione esenzione, TipoArchivioClinico ta = TipoArchivioClinico.Attivo);
        /// <summary>
        /// Takes no Esenzione, unlike RemoveEsenzionePaziente, and targets the patient's exemptions
        /// as a whole.
        /// </summary>
        void RemoveEsenzioniPaziente(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Attivo);
        bool ExistsEsenzionePaziente(string codePaziente, Esenzione esenzione, TipoArchivioClinico ta = TipoArchivioClinico.Attivo);
    }

    public interface IDALEsenzioni : IDALEsenzione
    {
        /// <summary>
        /// pazientiEsenti is passed by ref, so an implementation may replace the caller's instance
        /// rather than only fill it.
        /// </summary>
        void VerificaEsenzioni(Medico medico, ref PazientiEsenti pazientiEsenti, EsenzioniReddito esenzioniReddito, bool eliminazioneLogica, TipoArchivioClinico ta = TipoArchivioClinico.Attivo);
        void IdentificaEsenti(Medico medico, ref PazientiEsenti pazientiEsenti, TipoArchivioClinico ta = TipoArchivioClinico.Attivo);
    }
}
