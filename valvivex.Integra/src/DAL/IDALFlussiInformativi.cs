/*
 * Declares queries that gather a doctor's visits, clinical diary, hospital-admission
 * prescriptions, extra services and vaccinations over a start-to-end date range. It also declares
 * lookups and a telematic flow summary.
 */
using System;
using System.Collections.Generic;
using valvivex.Integra.Model;
using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.AttiClinici.Prescrizione;
using valvivex.Integra.Model.Commons;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Exceptions;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.AttiClinici.Vaccinazioni;

namespace valvivex.Integra.DAL
{
    public interface IDALFlussiInformativi
    {
        //Flusso Informativo Extra
        List<Accesso> GetVisite(DateTime DataInizio, DateTime DataFine, Medico medico);

        List<Accesso> GetDiarioClinico(DateTime DataInizio, DateTime DataFine, Medico medico);

        List<Prescrizione> GetPrescrizioniRicovero(DateTime DataInizio, DateTime DataFine, Medico medico);

        List<PrestazioneExtra> GetPrestazioniExtra(DateTime DataInizio, DateTime DataFine, Medico medico);

        /// <summary>
        /// Unlike the range queries, this one takes only a product code and no doctor or dates.
        /// </summary>
        List<PrestazioneExtra> GetTipoPPIP(string codProdotto);

        List<Vaccinazione> GetVaccinazioni(DateTime DataInizio, DateTime DataFine, Medico medico);

        /// <summary>
        /// Takes no parameters, so the catalogue does not depend on a doctor or a period.
        /// </summary>
        List<ID> GetCatalogoVaccinazioni();

        /// <summary>
        /// Takes a Periodo and an array of FlussiTelematici.TipoFlusso values, and returns a
        /// FlussiTelematici.
        /// </summary>
        FlussiTelematici GetFlussi(Periodo periodo, FlussiTelematici.TipoFlusso[] flussiGenerati);
    }
}
