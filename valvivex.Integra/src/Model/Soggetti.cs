/*
 * Models patients and doctors on a common Soggetto base. The base keeps identifiers in an
 * IDCollection and derives the fiscal code from them instead of storing it. Paziente starts with
 * an empty exemption list and an empty choice/revocation record, both behind getter-only
 * properties. Medico starts with empty residence and practice Comune objects. Other references,
 * such as Consensi, ComuneNascita, Paziente's ComuneResidenza or Medico, stay null until set.
 */
using System;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Liste;

namespace valvivex.Integra.Model.Soggetti
{
    /// <summary>
    /// What patients and doctors share. IDs and Recapiti are never null; Slots may be.
    /// </summary>
    public abstract class Soggetto
    {
        protected Soggetto()
        {
            IDs = new IDCollection();
            Recapiti = new RecapitiCollection();
        }

        public IDCollection IDs { get; }

        /// <summary>
        /// The MEFCF code, or the STP code when there is no MEFCF one.
        /// </summary>
        public string CodiceFiscale
        {
            get
            {
                // Example: IDs holding only an STP ID "X1" give "X1". Adding a MEFCF ID makes that
                // code win, whatever the order. With neither system present, the result is null.
                return IDs.GetIDbyCodeSystem(CodeSystemName.MEFCF)?.Code ?? IDs.GetIDbyCodeSystem(CodeSystemName.STP)?.Code;
            }
        }

        public string Cognome { get; set; }

        public string Nome { get; set; }

        public SlotCollection Slots { get; set; }

        public RecapitiCollection Recapiti { get; set; }

        public Comune ComuneResidenza { get; set; }

        public string IndirizzoResidenza { get; set; }

        /// <summary>
        /// Appends without checking for duplicates; CodiceFiscale then reads only the first ID of
        /// each system.
        /// </summary>
        public void AddID(string code, CodeSystemName codeSystem)
        {
            IDs.Add(new ID(code, codeSystem));
        }
    }

    public class Paziente : Soggetto
    {
        public Paziente()
        {
            Esenzioni = new EsenzioniCollection();
            DatiSceltaRevoca = new SceltaRevoca();
        }

        public TipoAssistito Tipo { get; set; }

        /// <summary>
        /// DataNascita is a non-nullable DateTime, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime DataNascita { get; set; }

        public string CodiceASLAppartenenza { get; set; }

        public string CodiceASLResidenza { get; set; }

        public string Sesso { get; set; }

        public ConsensiCollection Consensi { get; set; }

        public ID Cittadinanza { get; set; }

        public SceltaRevoca DatiSceltaRevoca { get; }

        public Comune ComuneNascita { get; set; }

        public Comune ComuneDomicilio { get; set; }

        public string IndirizzoDomicilio { get; set; }

        public EsenzioniCollection Esenzioni { get; }

        public Medico Medico { get; set; }
    }

    public class Medico : Soggetto
    {
        public Medico()
        {
            ComuneResidenza = new Comune();
            ComuneStudio = new Comune();
        }

        public string CodiceASL { get; set; }

        public bool Sostituto { get; set; }

        public bool IsCollaboratore { get; set; }

        public Medico MedicoTitolare { get; set; }

        public Comune ComuneStudio { get; set; }

        public string IndirizzoStudio { get; set; }
    }

    public class PazientiEsenti { }
}
