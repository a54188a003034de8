/*
 * Holds the small value types shared by the patient and doctor model: enums used across it, plus
 * classes for municipalities, contacts, consents, problems, exemptions and choice/revocation
 * dates. Comune and Esenzione keep their codes as ID values, so a code always travels with its
 * CodeSystemName. Several classes and two nested enums are declared here with no members.
 */
using System;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Liste;

namespace valvivex.Integra.Model.CustomTypes
{
    public enum TipoArchivioClinico { Cartella, ClinicoLocale, Unified, Attivo, PatientSummary }

    /// <summary>
    /// ASSISTITO comes first: it is the default value.
    /// </summary>
    public enum TipoAssistito { ASSISTITO, UE200, EUROPEO, EXTRAEUROPEO, EXTRAEUROPEONOAIRE, STP, ALTRO }

    public enum RecapitoTypeName { EMAIL, TELEFONORESIDENZA, TELEFONODOMICILIO, TELEFONOCELLULARE, TELEFONOUFFICIO }

    public enum ProvenienzaEsenzione { MMG, ReteRegionale }

    public enum AzioneAllineamentoScelta { Id, Update, Insert }

    public enum Rendicontazione { TUTTE, DA_RENDICONTARE }

    public class Comune
    {
        public Comune()
        {
            // IDs is created here and has no setter, so it is never null, even for a Comune built
            // without arguments as Medico does.
            IDs = new IDCollection();
        }

        /// <summary>
        /// The ISTAT code is kept as an ISTATCOMUNI ID whose display name is the municipality name.
        /// </summary>
        public Comune(string istat, string nome, string provincia, string cap = null)
            : this()
        {
            // Example: new Comune("123456", "Nome", "PR") holds one ID with Code "123456",
            // CodeSystem ISTATCOMUNI and DisplayName "Nome". Read it back with
            // IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).
            IDs.Add(new ID(istat, CodeSystemName.ISTATCOMUNI, nome));
            Provincia = provincia;
            CAP = cap;
        }

        public IDCollection IDs { get; }

        public string CAP { get; set; }

        public string Provincia { get; set; }
    }

    public class Recapito
    {
        public Recapito(string value, RecapitoTypeName tipo)
        {
            Value = value;
            Tipo = tipo;
        }

        public string Value { get; }

        public RecapitoTypeName Tipo { get; }
    }

    public class Consenso
    {
        public enum StatoConsenso { NEGATO, RILASCIATO }

        public enum TipoConsenso { FSE }

        public StatoConsenso Stato { get; set; }

        public TipoConsenso Tipo { get; set; }

        public DateTime? Data { get; set; }
    }

    public class Problema
    {
        public Problema(string code, string description)
        {
            Code = code;
            Description = description;
        }

        public string Code { get; }

        public string Description { get; }
    }

    public class Esenzione
    {
        /// <summary>
        /// The exemption code and its code system are fixed at construction; only the code is
        /// exposed, through GetCodiceEsenzione.
        /// </summary>
        private readonly ID _codice;

        public Esenzione(string code, CodeSystemName codeSystem)
        {
            _codice = new ID(code, codeSystem);
        }

        public DateTime? InizioValidita { get; set; }

        public DateTime? Scadenza { get; set; }

        public Problema Problema { get; set; }

        /// <summary>
        /// Until it is set, Provenienza is MMG, the first value of its enum.
        /// </summary>
        public ProvenienzaEsenzione Provenienza { get; set; }

        public string NumeroAutorizzazione { get; set; }

        public string GetCodiceEsenzione()
        {
            return _codice.Code;
        }

        /// <summary>
        /// Null when the exemption has no Problema.
        /// </summary>
        public string GetCodiceProblema()
        {
            return Problema?.Code;
        }
    }

    public class SceltaRevoca
    {
        public DateTime? DataScelta { get; set; }

        public DateTime? DataRevoca { get; set; }

        public string MotivoRevoca { get; set; }
    }

    public class EsenzioniReddito { }

    public class PrestazioneExtra { }

    public class Appuntamento { }

    public class PresaInCarico { }

    public class Periodo { }

    public class FlussiTelematici
    {
        public enum TipoFlusso { }
    }
}
