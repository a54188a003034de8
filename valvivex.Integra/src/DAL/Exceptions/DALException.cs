using System;
using valvivex.Integra.Exceptions;
using valvivex.Integra.Model;

namespace valvivex.Integra.DAL.Exceptions
{
    /// <summary>
    /// Carries a code from any enum plus optional description strings.
    /// </summary>
    public class DALException : IntegraException
    {
        /// <summary>
        /// The code parameter is typed as Enum, so any enum value compiles here, not only
        /// ExceptionCode.
        /// </summary>
        public DALException(Enum code, params string[] paramsDescr) : base(code, paramsDescr)
        {
        }

        /// <summary>
        /// The wrapped exception is passed to the base so the original failure stays chained.
        /// </summary>
        public DALException(Exception innerException, Enum code, params string[] paramsDescr) : base(innerException, code, paramsDescr)
        {
        }

        /// <summary>
        /// No member has an explicit value, so each underlying integer is the member's position,
        /// not the digits in its name. INTDAL_02000 is 0, INTDAL_02010 is 1, and INTDAL_02250 is 25
        /// because 25 members precede it. Inserting or reordering members shifts the integer of
        /// every later member, so any code stored or compared as a number changes with it.
        /// </summary>
        public enum ExceptionCode
        {
            #region INTEGRA - REPORT L.E. (02000-02249) 

            /// <summary>
            /// Commented entries follow the pattern exception name, then status text, then
            /// description. Members without a comment carry no text here.
            /// </summary>
            INTDAL_02000,   // ProcessingProcedureException - Internal Server Error - Errore nella procedura di elaborazione dati.
            INTDAL_02010,   // ProcessingQueryException - Internal Server Error - Errore nella impostazione della query di elaborazione dati.
            INTDAL_02020,   // NoDataException - Internal Server Error - Nessun dato in output.
            INTDAL_02030,   // ReportCallerException - Internal Server Error - Errore nella richiesta di esecuzione del report.
            INTDAL_02040,   // ReportException - Internal Server Error - Errore nella rappresentazione del report.
            INTDAL_02050,   // ReportSaveException - Internal Server Error - Errore nel salvataggio del report.
            INTDAL_02060,   // ExtractionReportParametersException - Bad Request - Errore nel recupero dei parametri del report.
            INTDAL_02070,   // DeleteReportParametersException - Internal Server Error - Errore durante la cancellazione dei parametri del report.
            INTDAL_02080,
            INTDAL_02090,
            INTDAL_02100,
            INTDAL_02110,
            INTDAL_02120,
            INTDAL_02130,
            INTDAL_02140,
            INTDAL_02150,
            INTDAL_02160,
            INTDAL_02170,
            INTDAL_02180,
            INTDAL_02190,
            INTDAL_02200,
            INTDAL_02210,
            INTDAL_02220,
            INTDAL_02230,
            INTDAL_02240,

            #endregion

            #region INTEGRA - ESENZIONI (02250-02279)

            INTDAL_02250,   // DataBaseErrorException - Internal Server Error - Errore in lettura/scrittura delle esenzioni.
            INTDAL_02260,
            INTDAL_02270,

            #endregion

            #region Integra - OSCURAMENTI (02280-02299)

            INTDAL_02280, // OuscationException - Errore nel controllo accesso.
            INTDAL_02290,

            #endregion

            #region INTEGRA - UTENTI (02300-02339)

            INTDAL_02300,
            INTDAL_02310,
            INTDAL_02320,
            INTDAL_02321,
            INTDAL_02330, // UtentiNonSelezionabiliException - Errore nella selezione degli utenti in anagrafica.
            INTDAL_02340,	// MetodoNonImplementatoException - Metodo non implementato.
            INTDAL_02341,	// ImpossibileCancellareUtenteCollegatoException - Impossibile elliminare l'utente perché risulta collegato come professionista a pazienti.
            INTDAL_02342,	// ImpossibileCancellareUtenteCollegatoException - Impossibile elliminare l'utente perché risulta collegato come professionista a prestazioni.
            INTDAL_02343,	// ImpossibileCancellareUtenteCollegatoException - Impossibile elliminare l'utente perché risulta collegato come professionista a prescrizioni.
            INTDAL_02344,	// ImpossibileCancellareUtenteException - Impossibile cancellare l'utente selezionato, problemi all'eliminazione delle informazioni all'interno delle tabelle.

            #endregion

            #region valvivex.Integra.DAL (02350-02379)

            INTDAL_02350, // ApplicationErrorException - Errore applicativo.
            INTDAL_02360, // CompositionNotFoundException - Documento non trovato nel database.
            INTDAL_02370, // NormalizedUserIdNotFoundException - L'identificativo normalizzato dell'utente non è stato trovato.
            INTDAL_02375, // HasAssociationException - L'operazione non è andata a buon fine in quanto sono state trovate associazioni con altre entità.
            INTDAL_02380, // ValidationException - Nessuna chiave di crittografia trovata.
            INTDAL_02385, // GetPazientiFromCodiceRegionaleException - Errore durante l'esecuzione di GetPazientiFromCodiceRegionale.

            #endregion

            #region valvivex.Integra.DAL - Esiti Referti (02390 - 02394)

            /// <summary>
            /// The description uses the $1 and $2 placeholders.
            /// </summary>
            INTDAL_02390, // InvalidSystemName - nell'elemento menu del referto $1 è stato riportato un system name non valido: $2.
            INTDAL_02395, // GetAllegatiExceptions - Errore nel recupero degli allegati.

            #endregion

            #region valvivex.Integra.DAL.DFD

            GENERIC_ERROR,
            INVALID_INPUT_PARAM,
            NullParameter,
            PAZIENTE_ID_NON_VALIDO,
            INTDALC_00001,
            INTDALC_00012,
            INTDALC_00013,
            INTDALC_00014,
            INTDALC_00015,
            INTDALC_00016,
            INTDALC_00017,
            INTDALC_00018,
            INTDALC_00019,
            INTDALC_00044,
            INTDALC_00046,
            INTDALC_00047,
            INDFD_14040,
            INDFD_14041,
            INDFD_14042,
            INDFD_14043,
            INDFD_14044,
            INDFD_14079,
            INTDFD_14021,
            PazienteAggiornaSceltaRevoca,
            PazienteSceltaRevocaNonTrovato,
            PazienteScelteRevocheNonTrovate,
            PazienteVerificaIscrizioni,
            UtenteElenco,
            UtenteElencoStatisticheCda2,
            UtenteGetByIdentificationType,
            UtenteLeggiMedicoTitolare

            #endregion
        }
    }
}
