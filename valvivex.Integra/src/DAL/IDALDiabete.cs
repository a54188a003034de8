/*
 * Contract for reading a patient's diabetes observations, onset date and the diabetic patients of
 * a Medico, each with an archive type defaulting to Cartella.
 */
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Diabete;
using valvivex.Integra.Model.Soggetti;
using System;
using System.Collections.Generic;

namespace valvivex.Integra.DAL
{
    public interface IDALDiabete
    {
        /// <summary>
        /// dataUltimoInvio defaults to new DateTime(), i.e. DateTime.MinValue, because a DateTime
        /// cannot be a constant default; a call with only a patient code resolves to this overload.
        /// </summary>
        List<OsservazioneDiabetica> GetMonitoraggioDiabetico(string codePaziente, DateTime dataUltimoInvio = new DateTime(), TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// A call with a code and two dates binds here, since the other overload's third parameter
        /// is a TipoArchivioClinico.
        /// </summary>
        List<OsservazioneDiabetica> GetMonitoraggioDiabetico(string codePaziente, DateTime dataMinRange, DateTime dataMaxRange, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        /// <summary>
        /// The accertamenti overloads follow the same single-date versus min/max range pattern as
        /// GetMonitoraggioDiabetico.
        /// </summary>
        List<OsservazioneDiabetica> GetAccertamentiDiabetici(string codePaziente, DateTime dataUltimoInvio = new DateTime(), TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        List<OsservazioneDiabetica> GetAccertamentiDiabetici(string codePaziente, DateTime dataMinRange, DateTime dataMaxRange, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        List<OsservazioneDiabetica> GetAbitudiniDiVitaDiabetico(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        DateTime GetInsorgenzaDiabete(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
        List<PazienteDiabetico> GetPazientiDiabete(Medico medico, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
    }
}
