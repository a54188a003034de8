/*
 * Declares queries that count or list a Medico's patients, filtered by age range, by Rilevazione
 * kinds and by disease code arrays. It also declares a loader for a Statistica over a Periodo.
 * Filters travel as Tuple values, and the meaning of each item is set by the implementation.
 */
using valvivex.Integra.Model.CartellaClinica;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Soggetti;
using System;
using System.Collections.Generic;

namespace valvivex.Integra.DAL
{
    public interface IDALStatistiche
    {
        /// <summary>
        /// The age range here is a two-item Tuple, while the list queries add a nullable DateTime
        /// third item; every item may be null.
        /// </summary>
        int NumeroAssistiti(Medico medico, Tuple<int?, int?> PatientAgeRange, Tuple<Rilevazione[], int?> filters, Tuple<string[], bool> Diseases);
        List<string> GetAssistitiPerEta(Medico medico, Tuple<int?, int?, DateTime?> PatientAgeRange);
        List<string> GetAssistitiPerRilevazioni(Medico medico, Tuple<int?, int?, DateTime?> PatientAgeRange, Tuple<Rilevazione[], int?> filters, int? LastDays);
        List<string> GetAssistitiPerProblemi(Medico medico, Tuple<int?, int?, DateTime?> PatientAgeRange, Tuple<string[], bool> Diseases);
        Statistica GetStatistica(Periodo periodo, Statistica.TipoIndicatore[] listaTipoIndicatore);
    }

    /// <summary>
    /// Values are implicit and count up from Peso as 0, so inserting or reordering members
    /// renumbers every later member.
    /// </summary>
    public enum Rilevazione
    {
        Peso, Altezza, Fumo, Pressione, Alcool, ProgettoCuore, TerapiaInCorso, TerapiaInCorsoConProblemaAssociato, Accertamenti, AccertamentiConProblemaAssociato,
        AlmenoUnProblemaAssociato, AlmenoUnEsenzionePatologiaAssociata, EmoglobinaGlicata, Microalbuminuria, Spirometria, ECG
    }
}
