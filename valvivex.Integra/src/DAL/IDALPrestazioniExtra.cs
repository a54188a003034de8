/*
 * Declares data access for PrestazioneExtra records: a list by date range and Medico, a list by
 * product code, a Catalog loader, and a write that records a date and returns a bool.
 */
using System;
using System.Collections.Generic;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.Catalog;

namespace valvivex.Integra.DAL
{
    public interface IDALPrestazioniExtra
    {
        /// <summary>
        /// rendicontaParams defaults to default(Rendicontazione), which is null for a class and a
        /// zeroed value for a struct.
        /// </summary>
        List<PrestazioneExtra> GetPrestazioniExtraDaRendicontare(DateTime DataInizio, DateTime DataFine, Medico medico, Rendicontazione rendicontaParams = default(Rendicontazione));
        Catalog GetCatalogoPrestazioniExtra();
        List<PrestazioneExtra> GetTipoPPIPDaRendicontare(string codProdotto, string tipoDaRendicontare = null);
        bool RegistraRendicontazionePPIP(PrestazioneExtra prestazione, DateTime dataRendicontazione);
    }
}
