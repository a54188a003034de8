/*
 * Declares reads and an update for Medico records; the two Try methods follow the bool-result
 * pattern.
 */
using System.Collections.Generic;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.CustomTypes;

namespace valvivex.Integra.DAL
{
    public interface IDALUtenti
    {
        List<Medico> GetElencoMedici();
        List<Medico> GetElencoUtenti();
        bool TryGetMedicoPaziente(Paziente paziente, out Medico medico);
        /// <summary>
        /// medico is passed by ref, so on success the caller's variable can be replaced by another
        /// instance.
        /// </summary>
        bool TryGetMedico(ref Medico medico);
        void UpdateMedico(Medico medico);
    }
}
