using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Soggetti;
using System.Collections.Generic;

namespace valvivex.Integra.DAL
{
    /// <summary>
    /// GetVisiteADI_ADP defaults rendiconta to Rendicontazione.TUTTE. C# copies optional defaults
    /// into each call site, so changing it needs callers recompiled.
    /// </summary>
    public interface IDALAccessi
    {
        /// <summary>
        /// Restituisce elenco di tutti gli accessi ADI-ADP
        /// </summary>
        List<Accesso> GetVisiteADI_ADP(System.DateTime DataInizio, System.DateTime DataFine, Medico medico, Rendicontazione rendiconta = Rendicontazione.TUTTE);
        bool RegistraRendicontazioneADI_ADP(Accesso visita, System.DateTime dataRendicontazione);
        /// <summary>
        /// Restituisce elenco di tutti gli accessi
        /// </summary>
        List<Accesso> GetAccessi(System.DateTime DataInizio, System.DateTime DataFine, Medico medico);
    }
}
