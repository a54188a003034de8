using System;
using valvivex.Integra.DAL;
using valvivex.Integra.DAL.DFD.DALC;
using valvivex.Integra.DAL.DFD.Exceptions;
using valvivex.Integra.Model;
using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.Liste;
using System.Collections.Generic;
using valvivex.Integra.Model.AttiClinici.Vaccinazioni;
using AttiClinici = valvivex.Integra.Model.AttiClinici;
using Catalog = valvivex.Integra.Model.Catalog;
using CustomTypes = valvivex.Integra.Model.CustomTypes;
using Prescrizione = valvivex.Integra.Model.AttiClinici.Prescrizione;
using Soggetti = valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.DAL.DFD
{
    public partial class DFDDAL : IDFDDAL, IDAL, IDALAnagrafica, IDALDiarioClinico, IDALBilanciDiSalute, IDALEsenzioni, IDALEsenzione,
           IDALSceltaRevoca, IDALUtenti, IDALFlussiInformativi, IDALAgenda, IDALCertificatiMalattia, IDALDiabete,
           IDALStatistiche, IDALPrestazioniExtra, IDALAccessi, IDALVaccinazioni, IDALStiliDiVita, IDALStatoPaziente, IDALAnamnesi,
           IDALPatientSummary, IDALPrescrizioni, IDALEsitiReferti, IDALCatalogo
    {

        private AnagraficaDALC _anagrafica;
        private UtentiDALC _utenti;
        private SceltaRevocaDALC _sceltaRevoca;
        private EsenzioniDALC _esenzione;
        private DiarioClinicoDALC _diarioClinico;
        private FlussiInformativiDALC _flussiInformativi;
        private PrestazioniExtraDALC _prestazioniExtra;
        private AccessiDALC _accessi;
        private VaccinazioniDALC _vaccinazioni;
        private StatoPazienteDALC _statoPaziente;
        private AnamnesiDALC _anamnesi;
        private EsitiRefertiDALC _esiti;
        private CatalogoDALC _catalogo;

        public event EventHandler<valvivex.Integra.Common.InfoMessageArgs> InfoMessage;
        
        /// <summary>
        /// Inizializza una nuova istanza della classe DFDDAL
        /// </summary>
        public DFDDAL()
        {
            _anagrafica = new AnagraficaDALC();
            _utenti = new UtentiDALC();
            _sceltaRevoca = new SceltaRevocaDALC();
            _esenzione = new EsenzioniDALC();
            _diarioClinico = new DiarioClinicoDALC();
            _flussiInformativi = new FlussiInformativiDALC();
            _prestazioniExtra = new PrestazioniExtraDALC();
            _accessi = new AccessiDALC();
            _vaccinazioni = new VaccinazioniDALC();
            _statoPaziente = new StatoPazienteDALC();
            _anamnesi = new AnamnesiDALC();
            _catalogo = new CatalogoDALC();
            _esiti = new EsitiRefertiDALC();

            _anagrafica.InfoMessage += _InfoMessage;
            _sceltaRevoca.InfoMessage += _InfoMessage;
            _esenzione.InfoMessage += _InfoMessage;
            _flussiInformativi.InfoMessage += _InfoMessage;
            _prestazioniExtra.InfoMessage += _InfoMessage;
            _accessi.InfoMessage += _InfoMessage;
            _vaccinazioni.InfoMessage += _InfoMessage;
            _statoPaziente.InfoMessage += _InfoMessage;
            _anamnesi.InfoMessage += _InfoMessage;
            _catalogo.InfoMessage += _InfoMessage;
            _esiti.InfoMessage += _InfoMessage;

            try
            {
                DFDDB_core.Global.GB = new DFDDB_core.Data_Global();
                DFDDB_core.Global.GB.Init();
                Utils.oGB = DFDDB_core.Global.GB;
              
                if (!Utils.ConnectCurrentDb())
                    throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02000);
            }
            catch (valvivex.Integra.Exceptions.IntegraException exc)
            {
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                throw;
            }
            catch (global::System.Exception exc)
            {
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02000);
            }


        }

        /// <summary>
        /// Recupera la decodifica per il CodiceISTAT fornito
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string DecodificaDaCodiceISTAT(string code)
        {
            return _anagrafica.DecodificaDaCodiceISTAT(code);
        }

        public PazientiCollection GetPazienti(Soggetti.Medico medico, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _anagrafica.GetPazienti(medico);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _anagrafica.GetPazienti(medico);
            }
        }

        /// <summary>
        /// Recupera la lista dei pazienti assegnati al medico fornito
        /// </summary>
        /// <param name="medico">Medico per il quale recuperare la lista dei pazienti</param>
        /// <param name="ta"></param>
        /// <returns>Lista dei pazienti</returns>
        public PazientiCollection GetDatiAnagraficiPazienti(Soggetti.Medico medico, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _anagrafica.GetDatiAnagraficiPazienti(medico);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _anagrafica.GetDatiAnagraficiPazienti(medico);
            }
        }

        /// <summary>
        /// Recupera il paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente da recuperare</param>
        /// <param name="ta"></param>
        /// <returns>Il paziente recuperato se esistente</returns>
        public Soggetti.Paziente GetPaziente(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _anagrafica.GetPaziente(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _anagrafica.GetPaziente(codePaziente);
            }
        }

        /// <summary>
        /// Salva i dati anagrafici del paziente fornito
        /// </summary>
        /// <param name="paziente">Paziente per il quale recuperare i dati anagrafici</param>
        /// <param name="ta"></param>
        public void SaveAnagraficaPaziente(Soggetti.Paziente paziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _anagrafica.SaveAnagraficaPaziente(paziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _anagrafica.SaveAnagraficaPaziente(paziente);
            }
        }

        public void SaveAnagraficaPaziente(Soggetti.Paziente paziente, out string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    codePaziente = _anagrafica.SaveAnagraficaPaziente(paziente).ToString();
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                codePaziente = _anagrafica.SaveAnagraficaPaziente(paziente).ToString();
            }
        }

        /// <summary>
        /// Aggiorna i dati anagrafici del paziente fornito
        /// </summary>
        /// <param name="paziente">Paziente per il quale aggiornare i dati anagrafici</param>
        /// <param name="ta"></param>
        public void UpdateAnagraficaPaziente(Soggetti.Paziente paziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _anagrafica.UpdateAnagraficaPaziente(paziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _anagrafica.UpdateAnagraficaPaziente(paziente);
            }
        }

        /// <summary>
        /// Verifica l'esistenza di un paziente con il codice fiscale fornito
        /// </summary>
        /// <param name="codiceFiscalePaziente">Codice fiscale del paziente per il quale verificare l'esistenza</param>
        /// <param name="ta"></param>
        /// <returns>Indica se esiste</returns>
        public bool ExistsAnagraficaPaziente(string codiceFiscalePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _anagrafica.ExistsAnagraficaPaziente(codiceFiscalePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _anagrafica.ExistsAnagraficaPaziente(codiceFiscalePaziente);
            }
        }

        /// <summary>
        /// Verifica l'esistenza di un paziente con i dati forniti
        /// </summary>
        /// <param name="cognome">Cognome del paziente per il quale verificare l'esistenza</param>
        /// <param name="nome">Nome del paziente per il quale verificare l'esistenza</param>
        /// <param name="dataNascita">Data di nascita del paziente per il quale verificare l'esistenza</param>
        /// <param name="ta"></param>
        /// <returns>Indica se esiste</returns>
        public bool ExistsAnagraficaPaziente(string cognome, string nome, System.DateTime dataNascita, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _anagrafica.ExistsAnagraficaPaziente(cognome, nome, dataNascita);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _anagrafica.ExistsAnagraficaPaziente(cognome, nome, dataNascita);
            }
        }

        /// <summary>
        /// Rimuove un paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente da rimuovere</param>
        /// <param name="ta"></param>
        public void RemoveAnagraficaPaziente(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _anagrafica.RemoveAnagraficaPaziente(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _anagrafica.RemoveAnagraficaPaziente(codePaziente);
            }
        }

        /// <summary>
        /// Recupera il codice del paziente per i dati forniti
        /// </summary>
        /// <param name="cognome">Cognome del paziente</param>
        /// <param name="nome">Nome del paziente</param>
        /// <param name="dataNascita">Data di nascita del paziente</param>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="ta"></param>
        /// <returns></returns>
        public bool TryGetCodePaziente(string cognome, string nome, DateTime dataNascita, out string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            bool ret = false;
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                Utils.ConnectMaster();
            }
            else
            {
                Utils.ConnectCurrentDb();
            }
            try
            {
                ret = _anagrafica.TryGetCodePaziente(cognome, nome, dataNascita, out codePaziente);
            }
            finally
            {
                if (ta == CustomTypes.TipoArchivioClinico.Unified)
                {
                    Utils.ConnectCurrentDb();
                }
            }
            return ret;
        }

        /// <summary>
        /// Ricava il codice del paziente in base al codice fiscale fornito
        /// </summary>
        /// <param name="codiceFiscalePaziente">Codice fiscale del paziente</param>
        /// <param name="codePaziente">Codice del paziente in base al codice fiscale fornito</param>
        /// <param name="ta"></param>
        /// <returns>Indica la buona riuscita dell'operazione</returns>
        public bool TryGetCodePaziente(string codiceFiscalePaziente, out string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            bool ret = false;
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                Utils.ConnectMaster();
            }
            else
            {
                Utils.ConnectCurrentDb();
            }
            try
            {
                ret = _anagrafica.TryGetCodePaziente(codiceFiscalePaziente, out codePaziente);
            }
            finally
            {
                if (ta == CustomTypes.TipoArchivioClinico.Unified)
                {
                    Utils.ConnectCurrentDb();
                }
            }
            return ret;
        }

        /// <summary>
        /// Recupera il paziente corrispondente ai parametri forniti
        /// </summary>
        /// <param name="paziente">Paizente di tipo semplice dal quale derivare il paziente reale recuperato</param>
        /// <param name="ta"></param>
        /// <returns>Indica la buona riuscita dell'operazione</returns>
        public bool TryGetPaziente(ref Soggetti.Paziente paziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            bool ret = false;
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                Utils.ConnectMaster();
            }
            else
            {
                Utils.ConnectCurrentDb();
            }
            try
            {
                ret = _anagrafica.TryGetPaziente(ref paziente);
            }
            finally
            {
                if (ta == CustomTypes.TipoArchivioClinico.Unified)
                {
                    Utils.ConnectCurrentDb();
                }
            }
            return ret;
        }

        /// <summary>
        /// Recupera l'insieme dei codici fiscali dei pazienti del medico fornito
        /// </summary>
        /// <param name="medico">Medico del quale recuperare l'insieme dei codici fiscali dei pazienti</param>
        /// <param name="ta"></param>
        /// <returns>Insieme dei codici fiscali dei pazienti del medico fornito</returns>
        public List<string> GetCodiceFiscalePazienti(Soggetti.Medico medico, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _anagrafica.GetCodiceFiscalePazienti(medico);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _anagrafica.GetCodiceFiscalePazienti(medico);
            }
        }

        /// <summary>
        /// Recupera l'insieme degli accertamenti del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme degli accertamenti</param>
        /// <param name="ta"></param>
        /// <returns>Insieme degli accertamenti del paziente</returns>
        public AttoClinicoCollection GetAccertamenti(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _diarioClinico.GetAccertamenti(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _diarioClinico.GetAccertamenti(codePaziente);
            }
        }

        /// <summary>
        /// Recupera l'insieme delle allergie del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme delle allergie</param>
        /// <param name="ta"></param>
        /// <returns>Insieme delle allergie del paziente</returns>
        public AttoClinicoCollection GetAllergie(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _diarioClinico.GetAllergie(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _diarioClinico.GetAllergie(codePaziente);
            }
        }

        /// <summary>
        /// Recupera l'insieme delle farmacoterapie del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme delle farmacoterapie</param>
        /// <param name="soloAttiveECroniche">Indica se filtrare la ricerca</param>
        /// <param name="ta"></param>
        /// <returns>Insieme delle farmacoterapie del paziente</returns>
        public AttoClinicoCollection GetFarmacoTerapie(string codePaziente, bool soloAttiveECroniche, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _diarioClinico.GetFarmacoTerapie(codePaziente, soloAttiveECroniche);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _diarioClinico.GetFarmacoTerapie(codePaziente, soloAttiveECroniche);
            }
        }

        /// <summary>
        /// Recupera l'insieme delle liste problemi del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme delle liste problemi</param>
        /// <param name="soloAttiviECronici">Indica se filtrare la ricerca</param>
        /// <param name="ta"></param>
        /// <returns>Insieme delle liste problemi del paziente</returns>
        public AttoClinicoCollection GetListaProblemi(string codePaziente, bool soloAttiviECronici, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _diarioClinico.GetListaProblemi(codePaziente, soloAttiviECronici);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _diarioClinico.GetListaProblemi(codePaziente, soloAttiviECronici);
            }
        }

        /// <summary>
        /// Recupera l'insieme dei monitoraggi del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme dei monitoraggi</param>
        /// <param name="ta"></param>
        /// <returns>Insieme dei monitoraggi del paziente</returns>
        public AttoClinicoCollection GetMonitoraggio(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _diarioClinico.GetMonitoraggio(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _diarioClinico.GetMonitoraggio(codePaziente);
            }
        }

        /// <summary>
        /// Recupera l'insieme delle vaccinazioni del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme dei monitoraggi</param>
        /// <param name="DataInizio">data inizio periodo di ricerca</param>
        /// <param name="DataFine">data fine periodo di ricerca</param>
        /// <param name="ta"></param>
        /// <returns>Insieme delle vaccinazioni del paziente</returns>
        public AttoClinicoCollection GetVaccinazioniAssistito(string codePaziente, DateTime DataInizio = new DateTime(), DateTime DataFine = new DateTime(), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return null;
        }

        /// <summary>
        /// Recupera l'insieme degli accessi del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme degli accessi</param>
        /// <param name="DataInizio">data inizio periodo di ricerca</param>
        /// <param name="DataFine">data fine periodo di ricerca</param>
        /// <param name="ta"></param>
        /// <returns>Insieme degli accessi del paziente</returns>
        public AttoClinicoCollection GetAccessiAssistito(string codePaziente, DateTime DataInizio = new DateTime(), DateTime DataFine = new DateTime(), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return null;
        }

        /// <summary>
        /// Recupera l'esito degli esami di laboratorio del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme degli esami di laboratorio</param>
        /// <param name="DataInizio">data inizio periodo di ricerca</param>
        /// <param name="DataFine">data fine periodo di ricerca</param>
        /// <param name="ta"></param>
        /// <param name="ultimeNRilevazioni">numero ultime N rilevazioni</param>
        /// <param name="important">indica se recuperare la documentazione indicata come prioritaria</param>
        /// <returns>Insieme degli accertamenti di laboratorio del paziente</returns>
        public AttoClinicoCollection GetEsitoEsamiDiLaboratorio(string codePaziente, DateTime DataInizio = new DateTime(), DateTime DataFine = new DateTime(), int? ultimeNRilevazioni = null, bool important = true, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _diarioClinico.GetEsitoEsamiDiLaboratorio(codePaziente, DataInizio, DataFine, ultimeNRilevazioni, important);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _diarioClinico.GetEsitoEsamiDiLaboratorio(codePaziente, DataInizio, DataFine, ultimeNRilevazioni, important);
            }
        }

        /// <summary>
        /// Recupera l'esito degli esami diagnostici del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme degli esami diagnostici</param>
        /// <param name="DataInizio">data inizio periodo di ricerca</param>
        /// <param name="DataFine">data fine periodo di ricerca</param>
        /// <param name="ta"></param>
        /// <param name="ultimeNRilevazioni">numero ultime N rilevazioni</param>
        /// <param name="important">indica se recuperare la documentazione indicata come prioritaria</param>
        /// <returns>Insieme degli accertamenti diagnostici del paziente</returns>
        public AttoClinicoCollection GetAccertamentiDiagnostici(string codePaziente, DateTime DataInizio = new DateTime(), DateTime DataFine = new DateTime(), int? ultimeNRilevazioni = null, bool important = true, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _diarioClinico.GetAccertamentiDiagnostici(codePaziente, DataInizio, DataFine, ultimeNRilevazioni, important);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _diarioClinico.GetAccertamentiDiagnostici(codePaziente, DataInizio, DataFine, ultimeNRilevazioni, important);
            }
        }


        /// <summary>
        /// Metodo che verifica se il paziente risulta iscritto con l'esenzione fornita
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="esenzione">Esenzione da verificare</param>
        /// <param name="ta"></param>
        /// <returns>Indica se presente la relazione con l'esenzione fornita</returns>
        public bool ExistsEsenzionePaziente(string codePaziente, CustomTypes.Esenzione esenzione, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _esenzione.ExistsEsenzionePaziente(codePaziente, esenzione);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _esenzione.ExistsEsenzionePaziente(codePaziente, esenzione);
            }
        }

        /// <summary>
        /// Elimina la relazione tra il paziente e l'esenzione fornite
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="esenzione">Esenzione da rimuovere</param>
        /// <param name="ta"></param>
        public void RemoveEsenzionePaziente(string codePaziente, CustomTypes.Esenzione esenzione, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _esenzione.RemoveEsenzionePaziente(codePaziente, esenzione);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _esenzione.RemoveEsenzionePaziente(codePaziente, esenzione);
            }
        }

        /// <summary>
        /// Elimina la relazione tra il paziente e le esenzioni fornite
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="ta"></param>
        public void RemoveEsenzioniPaziente(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _esenzione.RemoveEsenzioniPaziente(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _esenzione.RemoveEsenzioniPaziente(codePaziente);
            }
        }

        /// <summary>
        /// Salva le esenzioni fornite per il paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="esenzione">Esenzione da salvare</param>
        /// <param name="ta"></param>
        public void SaveEsenzionePaziente(string codePaziente, CustomTypes.Esenzione esenzione, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _esenzione.SaveEsenzionePaziente(codePaziente, esenzione);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _esenzione.SaveEsenzionePaziente(codePaziente, esenzione);
            }

        }

        /// <summary>
        /// Aggiorna l'esenzione fornita per il paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="esenzione">Esenzione da aggiornare</param>
        /// <param name="ta"></param>
        public void UpdateEsenzionePaziente(string codePaziente, CustomTypes.Esenzione esenzione, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _esenzione.UpdateEsenzionePaziente(codePaziente, esenzione);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _esenzione.UpdateEsenzionePaziente(codePaziente, esenzione);
            }
        }

        /// <summary>
        /// Verifica l'esistenza di una relazione tra il paziente e la scelta fornita
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale verificare l'esistenza della scelta revoca</param>
        /// <param name="dataScelta">Data di validità della scelta revoca da verificare</param>
        /// <param name="ta"></param>
        /// <returns>Indica se presente la relazione con la scelta fornita</returns>
        public bool ExistsSceltaRevocaPaziente(string codePaziente, DateTime dataScelta, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _sceltaRevoca.ExistsSceltaRevocaPaziente(codePaziente, dataScelta);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _sceltaRevoca.ExistsSceltaRevocaPaziente(codePaziente, dataScelta);
            }
        }

        /// <summary>
        /// Recupera la scelta revoca del paziente per la data fornita
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="dataScelta">Data di validità della scelta revoca</param>
        /// <param name="ta"></param>
        /// <returns>Scelta revoca del paziente per la data fornita</returns>
        public CustomTypes.SceltaRevoca GetSceltaRevocaPaziente(string codePaziente, DateTime dataScelta, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _sceltaRevoca.GetSceltaRevocaPaziente(codePaziente, dataScelta);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _sceltaRevoca.GetSceltaRevocaPaziente(codePaziente, dataScelta);
            }
        }

        /// <summary>
        /// Recupera le scelte/revoche del paziente
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="ta"></param>
        /// <returns>Lista SceltaRevoca</returns>
        public IList<CustomTypes.SceltaRevoca> GetScelteRevochePaziente(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _sceltaRevoca.GetScelteRevochePaziente(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _sceltaRevoca.GetScelteRevochePaziente(codePaziente);
            }
        }

        /// <summary>
        /// Elimina la relazione tra il paziente e la scelta revoca per la data fornita
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="dataScelta">Data di validità delle scelta revoca</param>
        /// <param name="ta"></param>
        public void RemoveSceltaRevocaPaziente(string codePaziente, DateTime dataScelta, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _sceltaRevoca.RemoveSceltaRevocaPaziente(codePaziente, dataScelta);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _sceltaRevoca.RemoveSceltaRevocaPaziente(codePaziente, dataScelta);
            }
        }

        /// <summary>
        /// Elimina la relazione tra il paziente e le scelte revoca fornite
        /// </summary>
        /// <param name="codePaziente">Codice del paziente</param>
        /// <param name="ta"></param>
        public void RemoveScelteRevocaPaziente(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _sceltaRevoca.RemoveScelteRevocaPaziente(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _sceltaRevoca.RemoveScelteRevocaPaziente(codePaziente);
            }
        }

        /// <summary>
        /// Salva le scelte revoca fornite per il paziente con il codice fornito
        /// </summary>
        /// <param name="paziente">Paziente del quale salvare le scelte revoca</param>
        /// <param name="ta"></param>
        public void SaveSceltaRevocaPaziente(Soggetti.Paziente paziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _sceltaRevoca.SaveSceltaRevocaPaziente(paziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _sceltaRevoca.SaveSceltaRevocaPaziente(paziente);
            }
        }

        /// <summary>
        /// Aggiorna le scelte revoca fornite per il paziente con il codice fornito
        /// </summary>
        /// <param name="paziente">Paziente del quale aggiornare le scelte revoca</param>
        /// <param name="ta"></param>
        public void UpdateSceltaRevocaPaziente(Soggetti.Paziente paziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _sceltaRevoca.UpdateSceltaRevocaPaziente(paziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _sceltaRevoca.UpdateSceltaRevocaPaziente(paziente);
            }
        }

        /// <summary>
        /// Esegue la verifica delle iscrizioni nei pazienti del medico
        /// </summary>
        /// <param name="medico">Medico per il quale eseguire la verifica</param>
        /// <param name="pazienti">Insieme dei pazienti del medico per il quale eseguire la verifica</param>
        /// <param name="ta"></param>
        public void VerificaIscrizioni(Soggetti.Medico medico, ref Dictionary<Soggetti.Paziente, CustomTypes.AzioneAllineamentoScelta> pazienti, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                bool switchConnessioneDB = false;
                try
                {
                    switchConnessioneDB = Utils.ConnectMaster();
                    _sceltaRevoca.VerificaIscrizioni(medico, ref pazienti);
                }
                finally
                {
                    if (switchConnessioneDB)
                    {
                        Utils.ConnectCurrentDb();
                    }
                }
            }
            else
            {
                _sceltaRevoca.VerificaIscrizioni(medico, ref pazienti);
            }
        }

        /// <summary>
        /// Recupera l'elenco aggiornato dei medici
        /// </summary>
        /// <returns>Elenco aggiornato dei medici</returns>
        public List<Soggetti.Medico> GetElencoMedici()
        {
            return _utenti.GetElencoMedici();
        }

        /// <summary>
        /// Recupera l'elenco aggiornato dei medici
        /// </summary>
        /// <returns>Elenco aggiornato dei medici</returns>
        public List<Soggetti.Medico> GetElencoUtenti()
        {
            return _utenti.GetElencoUtenti();
        }

        /// <summary>
        /// Recupera il medico in base ai suoi dati di cartella sanitaria
        /// </summary>
        /// <param name="medico">Medico di cartella sanitaria</param>
        /// <returns>Indica la buona riuscita dell'operazione</returns>
        public bool TryGetMedico(ref Soggetti.Medico medico)
        {
            return _utenti.TryGetMedico(ref medico);
        }

        /// <summary>
        /// Recupera il medico del paziente
        /// </summary>
        /// <param name="paziente">Paziente di cui recuperare il medico</param>
        /// <param name="medico">Medico del paziente</param>
        /// <returns>Indica la buona riuscita dell'operazione</returns>
        public bool TryGetMedicoPaziente(Model.Soggetti.Paziente paziente, out Model.Soggetti.Medico medico)
        {
            return _utenti.TryGetMedicoPaziente(paziente, out medico);
        }

        private void _InfoMessage(object sender, valvivex.Integra.Common.InfoMessageArgs e)
        {
            if (InfoMessage != null)
            {
                InfoMessage(this, e);
            }
        }

        /// <summary>
        /// Recupera l'insieme delle visite relativo al medico fornito
        /// </summary>
        /// <param name="DataInizio"></param>
        /// <param name="DataFine"></param>
        /// <param name="medico">medico per il quale effettuare esportazione dati</param>
        /// <returns>Insieme delle visite del medico</returns>
        public List<Accesso> GetVisite(DateTime DataInizio, DateTime DataFine, Model.Soggetti.Medico medico)
        {
            return _flussiInformativi.GetVisite(DataInizio, DataFine, medico);
        }

        /// <summary>
        /// Recupera l'insieme delle registrazioni di diario clinico del medico fornito
        /// </summary>
        /// <param name="DataInizio"></param>
        /// <param name="DataFine"></param>
        /// <param name="medico">medico per il quale effettuare esportazione dati</param>
        /// <returns>Insieme delle registrazioni di diario clinico del medico</returns>
        public List<Model.AttiClinici.Accesso> GetDiarioClinico(DateTime DataInizio, DateTime DataFine, Model.Soggetti.Medico medico)
        {
            return _flussiInformativi.GetVisite(DataInizio, DataFine, medico);
        }

        /// <summary>
        /// Recupera l'insieme delle registrazioni delle prescrizioni di ricovero del medico fornito
        /// </summary>
        /// <param name="DataInizio"></param>
        /// <param name="DataFine"></param>
        /// <param name="medico">medico per il quale effettuare esportazione dati</param>
        /// <returns>Insieme delle registrazioni delle prescrizioni di ricovero del medico</returns>
        public List<Prescrizione.Prescrizione> GetPrescrizioniRicovero(DateTime DataInizio, DateTime DataFine, Model.Soggetti.Medico medico)
        {
            return _flussiInformativi.GetPrescrizioniRicovero(DataInizio, DataFine, medico);
        }

        /// <summary>
        /// Recupera l'insieme delle prestazioni extra del medico fornito
        /// </summary>
        /// <param name="DataInizio"></param>
        /// <param name="DataFine"></param>
        /// <param name="medico">medico per il quale effettuare esportazione dati</param>
        /// <returns>Insieme delle prestazioni extra da fatturare del medico</returns>
        public List<CustomTypes.PrestazioneExtra> GetPrestazioniExtra(DateTime DataInizio, DateTime DataFine, Model.Soggetti.Medico medico)
        {
            return _flussiInformativi.GetPrestazioniExtra(DataInizio, DataFine, medico);
        }

        public List<CustomTypes.PrestazioneExtra> GetTipoPPIP(string codProdotto)
        {
            return _flussiInformativi.GetTipoPPIP(codProdotto);
        }

        /// <summary>
        /// Recupera l'insieme delle vaccinazioni
        /// </summary>
        /// <param name="DataInizio"></param>
        /// <param name="DataFine"></param>
        /// <param name="medico">medico per il quale effettuare esportazione dati</param>
        /// <returns>Insieme delle vaccinazioni del medico</returns>
        public List<Model.AttiClinici.Vaccinazioni.Vaccinazione> GetVaccinazioni(DateTime DataInizio, DateTime DataFine, Model.Soggetti.Medico medico)
        {
            return _flussiInformativi.GetVaccinazioni(DataInizio, DataFine, medico);
        }

        public List<Model.Entita.ID> GetCatalogoVaccinazioni()
        {
            return _flussiInformativi.GetCatalogoVaccinazioni();
        }


        /// <summary>
        /// metodo per aggiornare su database i dati del medico
        /// </summary>
        /// <param name="medico">medico da aggionrare</param>
        public void UpdateMedico(Model.Soggetti.Medico medico)
        {
            _utenti.UpdateMedico(medico);
        }

        public List<CustomTypes.Appuntamento> GetAppuntamenti(DateTime startDate, DateTime endDate)
        {
            return new AgendaDALC().GetAppuntamenti(startDate, endDate);
        }

        public List<CustomTypes.PrestazioneExtra> GetPrestazioniExtraDaRendicontare(DateTime DataInizio, DateTime DataFine, Soggetti.Medico medico, CustomTypes.Rendicontazione rendiconta = CustomTypes.Rendicontazione.DA_RENDICONTARE)
        {
            return _prestazioniExtra.GetPrestazioniExtraDaRendicontare(DataInizio, DataFine, medico, rendiconta);
        }

        public List<CustomTypes.PrestazioneExtra> GetTipoPPIPDaRendicontare(string codProdotto, string tipoDaRendicontare = null)
        {
            return _prestazioniExtra.GetTipoPPIP(codProdotto, tipoDaRendicontare);
        }

        public bool RegistraRendicontazionePPIP(CustomTypes.PrestazioneExtra prestazione, DateTime dataRendicontazione)
        {
            return _prestazioniExtra.RegistraRendicontazione(prestazione, dataRendicontazione);
        }

        public Catalog.Catalog GetCatalogoPrestazioniExtra()
        {
            return _prestazioniExtra.GetCatalogoPrestazioniExtra();
        }

        public List<Accesso> GetVisiteADI_ADP(DateTime DataInizio, DateTime DataFine, Soggetti.Medico medico, CustomTypes.Rendicontazione rendiconta = CustomTypes.Rendicontazione.DA_RENDICONTARE)
        {
            return _accessi.GetVisiteADI_ADP_DaRendicontare(DataInizio, DataFine, medico, rendiconta);
            
        }

        public bool RegistraRendicontazioneADI_ADP(Accesso visita, DateTime dataRendicontazione)
        {
            return _accessi.RegistraRendicontazione(visita,dataRendicontazione);

        }

        public DateTime? GetDataRendicontazioneByIdRowGuid(string idRowGuid)
        {
            return _vaccinazioni.GetDataRendicontazioneByIdRowGuid(idRowGuid);
        }

        public Model.Liste.StiliDiVita GetStiliDiVita(Soggetti.Paziente paziente, System.Type[] filtri, DateTime dataInizio = new DateTime(), DateTime dataFine = new DateTime(), CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return null;
        }

        /// <summary>
        /// Recupera lo stato di salute del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare lo stato di salute</param>
        /// <param name="ta"></param>
        /// <returns>lo stato di salute del paziente</returns>
        public AttoClinicoCollection GetStatoPaziente(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            AttiClinici.PatientSummary.StatoPaziente statoPaziente = new AttiClinici.PatientSummary.StatoPaziente();
            _statoPaziente.GetCapacitaMotoria(ref statoPaziente, codePaziente);
            return statoPaziente.CreateAttoClinico();
        }

        /// <summary>
        /// Recupera la narrativa dell'anamnesi familiare
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare la narrativa dell'anamnesi familiare</param>
        /// <param name="ta"></param>
        /// <returns>la narrativa dell'anamnesi familiare</returns>
        public AttoClinicoCollection GetAnamnesiFamiliare(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            AttiClinici.PatientSummary.AnamnesiFamiliare anamnesiFamiliare = new AttiClinici.PatientSummary.AnamnesiFamiliare();
            _anamnesi.GetNarrativa(ref anamnesiFamiliare, codePaziente);
            return anamnesiFamiliare.CreateAttoClinico();

        }

        public void VerificaEsenzioni(Model.Soggetti.Medico medico, ref Model.Soggetti.PazientiEsenti pazientiEsenti, CustomTypes.EsenzioniReddito esenzioniReddito, bool eliminazioneLogica, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {

        }

        public void IdentificaEsenti(Model.Soggetti.Medico medico, ref Model.Soggetti.PazientiEsenti pazientiEsenti, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {

        }

        public AttoClinicoCollection GetAssensoDonazioneOrgani(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new AttoClinicoCollection();
        }

        public AttoClinicoCollection GetDispositiviMedici(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new AttoClinicoCollection();
        }

        public AttoClinicoCollection GetInterventi(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new AttoClinicoCollection();
        }

        public AttoClinicoCollection GetStoriaGravidanze(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            return new AttoClinicoCollection();
        }
        public  void ImportaRefertoFromCDA(System.Xml.Linq.XDocument DocumentoCDA, System.Collections.Generic.List<string> codesSystemEsame, System.Collections.Generic.List<string> codesSystemAnalita, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            _esiti.ImportaReferto(DocumentoCDA);
        }

        public bool ExistPrestazione(string code, string description)
        {
           return  _catalogo.ExistPrestazione(code, description);
        }

        /// <summary>
        /// Recupera l'insieme dei recapiti del paziente con il codice fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale recuperare l'insieme dei recapiti</param>
        /// <param name="ta"></param>
        /// <returns>insieme dei recapiti del paziente</returns>
        public Model.Liste.RecapitiCollection GetRecapitiPaziente(string codePaziente, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    return _anagrafica.GetRecapitiPaziente(codePaziente);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                return _anagrafica.GetRecapitiPaziente(codePaziente);
            }
        }

        /// <summary>
        /// Salva i recapiti del paziente fornito
        /// </summary>
        /// <param name="codePaziente">Codice del paziente per il quale salvare i recapiti</param>
        /// <param name="recapiti">Recapiti da salvare</param>
        /// <param name="ta"></param>
        public void SaveRecapitiPaziente(string codePaziente, Model.Liste.RecapitiCollection recapiti, CustomTypes.TipoArchivioClinico ta = CustomTypes.TipoArchivioClinico.ClinicoLocale)
        {
            if (ta == CustomTypes.TipoArchivioClinico.Unified)
            {
                try
                {
                    Utils.ConnectMaster();
                    _anagrafica.SaveRecapitiPaziente(codePaziente, recapiti);
                }
                finally
                {
                    Utils.ConnectCurrentDb();
                }
            }
            else
            {
                Utils.ConnectCurrentDb();
                _anagrafica.SaveRecapitiPaziente(codePaziente, recapiti);
            }
        }
    }
}
