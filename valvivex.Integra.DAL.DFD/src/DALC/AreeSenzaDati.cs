/*
 * Every method returns a fixed answer without reading its arguments or any storage. The
 * DiarioClinicoDALC methods and GetCatalogoPrestazioniExtra return null, each list method returns
 * a new empty list on every call, and both RegistraRendicontazione methods return false.
 */
using System;
using System.Collections.Generic;
using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.AttiClinici.Vaccinazioni;
using valvivex.Integra.Model.Catalog;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;
using PrescrizioneModel = valvivex.Integra.Model.AttiClinici.Prescrizione;

// Aree per cui l'archivio non ha dati: liste vuote, null o false, come i metodi gia' presenti in DiarioClinicoDALC.
namespace valvivex.Integra.DAL.DFD.DALC
{
    partial class DiarioClinicoDALC
    {
        /// <summary>
        /// Returns null, not an empty collection, so callers must check for null before
        /// enumerating.
        /// </summary>
        internal AttoClinicoCollection GetAccertamenti(string codePaziente)
        {
            return null;
        }

        internal AttoClinicoCollection GetAllergie(string codePaziente)
        {
            return null;
        }

        /// <summary>
        /// The soloAttiveECroniche flag has no effect on the result.
        /// </summary>
        internal AttoClinicoCollection GetFarmacoTerapie(string codePaziente, bool soloAttiveECroniche)
        {
            return null;
        }

        internal AttoClinicoCollection GetListaProblemi(string codePaziente, bool soloAttiviECronici)
        {
            return null;
        }

        internal AttoClinicoCollection GetMonitoraggio(string codePaziente)
        {
            return null;
        }
    }

    partial class FlussiInformativiDALC
    {
        /// <summary>
        /// A new list on each call, so a caller that adds to it affects no other caller. The date
        /// range and doctor are ignored.
        /// </summary>
        internal List<Accesso> GetVisite(DateTime from, DateTime to, Medico medico)
        {
            return new List<Accesso>();
        }

        internal List<PrescrizioneModel.Prescrizione> GetPrescrizioniRicovero(DateTime from, DateTime to, Medico medico)
        {
            return new List<PrescrizioneModel.Prescrizione>();
        }

        internal List<PrestazioneExtra> GetPrestazioniExtra(DateTime from, DateTime to, Medico medico)
        {
            return new List<PrestazioneExtra>();
        }

        /// <summary>
        /// Gives the same empty result as PrestazioniExtraDALC.GetTipoPPIP, for any product code.
        /// </summary>
        internal List<PrestazioneExtra> GetTipoPPIP(string codProdotto)
        {
            return new List<PrestazioneExtra>();
        }

        internal List<Vaccinazione> GetVaccinazioni(DateTime from, DateTime to, Medico medico)
        {
            return new List<Vaccinazione>();
        }

        internal List<ID> GetCatalogoVaccinazioni()
        {
            return new List<ID>();
        }
    }

    partial class PrestazioniExtraDALC
    {
        /// <summary>
        /// Nothing is selected for reporting, whatever the rendiconta mode or period.
        /// </summary>
        internal List<PrestazioneExtra> GetPrestazioniExtraDaRendicontare(DateTime from, DateTime to, Medico medico, Rendicontazione rendiconta)
        {
            return new List<PrestazioneExtra>();
        }

        internal List<PrestazioneExtra> GetTipoPPIP(string codProdotto, string tipoDaRendicontare)
        {
            return new List<PrestazioneExtra>();
        }

        /// <summary>
        /// Returns false and records nothing, so a caller that reads false as a failed registration
        /// sees every attempt fail.
        /// </summary>
        internal bool RegistraRendicontazione(PrestazioneExtra prestazione, DateTime data)
        {
            return false;
        }

        /// <summary>
        /// Returns a null catalog rather than an empty one.
        /// </summary>
        internal Catalog GetCatalogoPrestazioniExtra()
        {
            return null;
        }
    }

    partial class AccessiDALC
    {
        internal List<Accesso> GetVisiteADI_ADP_DaRendicontare(DateTime from, DateTime to, Medico medico, Rendicontazione rendiconta)
        {
            return new List<Accesso>();
        }

        /// <summary>
        /// Same contract as PrestazioniExtraDALC.RegistraRendicontazione: it returns false and
        /// changes no state.
        /// </summary>
        internal bool RegistraRendicontazione(Accesso visita, DateTime data)
        {
            return false;
        }
    }

    partial class AgendaDALC
    {
        /// <summary>
        /// The agenda is always empty for any start and end, including an end before the start.
        /// </summary>
        internal List<Appuntamento> GetAppuntamenti(DateTime start, DateTime end)
        {
            return new List<Appuntamento>();
        }
    }
}
