using System.Collections.Generic;
using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.Model.Liste
{
    public class IDCollection : List<ID>
    {
        /// <summary>
        /// The first ID of the given code system, or null when there is none.
        /// </summary>
        public ID GetIDbyCodeSystem(CodeSystemName codeSystem)
        {
            return Find(id => id.CodeSystem == codeSystem);
        }
    }

    public class RecapitiCollection : List<Recapito>
    {
        /// <summary>
        /// The first contact of the given type, or null when there is none.
        /// </summary>
        public Recapito GetIDbyRecapitoType(RecapitoTypeName tipo)
        {
            return Find(r => r.Tipo == tipo);
        }
    }

    public class Slot
    {
        public string Chiave { get; set; }

        public string Valore { get; set; }
    }

    public class SlotCollection : List<Slot> { }

    public class ConsensiCollection : List<Consenso> { }

    public class EsenzioniCollection : List<Esenzione> { }

    public class PazientiCollection : List<Paziente> { }

    public class AttoClinicoCollection : List<AttoClinico> { }

    public class PreseInCaricoCollection : List<PresaInCarico> { }

    public class StiliDiVita { }
}
