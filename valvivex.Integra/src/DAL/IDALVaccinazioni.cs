/*
 * Declares access to vaccination data: an ID catalogue, a patient's Vaccinazione list, save and
 * update, reported vaccinations by cfMedico and date range, and a filtered query.
 */
using System;
using System.Collections.Generic;
using valvivex.Integra.Model.AttiClinici.Vaccinazioni;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;

namespace valvivex.Integra.DAL
{
    public interface IDALVaccinazioni
    {
        List<ID> GetCatalogo();
        List<Vaccinazione> GetLibrettoVaccinaleAssistito(string codePaziente);
        void SaveVaccinazione(string codePaziente, Vaccinazione vaccinazione);
        void UpdateVaccinazione(Vaccinazione vaccinazione);
        List<Vaccinazione> GetVaccinazioniRendicontate(string cfMedico, DateTime dataInizio = default(DateTime), DateTime dataFine = default(DateTime));
        /// <summary>
        /// The nullable return lets an implementation answer null when the row given by the GUID
        /// string has no date.
        /// </summary>
        DateTime? GetDataRendicontazioneByIdRowGuid(string idRowGuid);
        VaccinazioneCollection GetVaccinazioni(FiltroVaccinazione filtri);
    }
}
