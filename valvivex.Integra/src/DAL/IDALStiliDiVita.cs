/*
 * Declares two GetStiliDiVita overloads, one scoped to a Medico and one to a Paziente. Both filter
 * by a Type array and a date range whose bounds default to DateTime.MinValue.
 */
using System;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.DAL
{
    public interface IDALStiliDiVita
    {
        StiliDiVita GetStiliDiVita(Medico medico, Type[] filtri, DateTime dataInizio = default(DateTime), DateTime dataFine = default(DateTime), TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
        StiliDiVita GetStiliDiVita(Paziente paziente, Type[] filtri, DateTime dataInizio = default(DateTime), DateTime dataFine = default(DateTime), TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
    }
}
