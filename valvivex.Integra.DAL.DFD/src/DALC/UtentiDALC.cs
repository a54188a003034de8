/*
 * Reads and updates doctor users in fpf_utenti through the shared handle Utils.oGB.MyDB. Each
 * query selects rowguid values, and each record is then loaded with ReadByGuid and converted to
 * the Medico model. GetElencoMedici combines the holder returned by a helper with enabled users
 * flagged as substitutes, and TryGetMedico searches that combined list by fiscal code. Values
 * placed into SQL text pass through EscapeSqlValue first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Exceptions;
using valvivex.Integra.Model.Soggetti;
using DFDDB_core;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Data Access Layer Component for Utenti
    /// </summary>
    internal class UtentiDALC : DALCBase
    {
        /// <summary>
        /// Restituisce il medico titolare ed i medici sostituti presenti
        /// nel database locale
        /// </summary>
        /// <returns></returns>
        internal List<Medico> GetElencoMedici()
        {
            List<Medico> resMed = new List<Medico>();
            // The holder is added first and outside the try block, so an error from the helper
            // propagates unwrapped, and the holder is matched first in TryGetMedico.
            resMed.Add(Helper.LeggiDatiMedicoTitolare());

            try
            {
                foreach (var med in GetElencoUtenti())
                {
                    if (med.Sostituto)
                        resMed.Add(med);
                }
            }
            catch (Exception ex)
            {
                // A failure inside GetElencoUtenti arrives already wrapped as UtenteElenco and is
                // wrapped again here.
                throw new DALException(ex, DALException.ExceptionCode.UtenteElencoStatisticheCda2);
            }

            return resMed;
        }


        /// <summary>
        /// Restituisce l'elenco dei medici abilitati presenti nel database locale
        /// </summary>
        /// <returns></returns>
        internal List<Medico> GetElencoUtenti()
        {
            List<Medico> res = new List<Medico>();

            try
            {
                DataTable t = new DataTable();
                // Any status other than "OK", including "NF", is raised as an error, so an empty
                // result does not produce an empty list.
                String esito = Utils.oGB.MyDB.GetDataTable(ref t, "SELECT rowguid FROM fpf_utenti WHERE abilitato = 'S'");
                if (esito != "OK")
                    throw new Exception(esito);

                foreach (DataRow r in t.Rows)
                {
                    Record_Utenti _utente = new Record_Utenti();
                    _utente.ReadByGuid(r.Field<Guid>("rowguid"), ref Utils.oGB.MyDB);

                    // Users whose record read fails are skipped without error.
                    if (_utente.rc == "OK")
                        res.Add(Helper.ConvertMedicoFromFpfToIntegra(_utente));
                }
            }
            catch (Exception e)
            {
                throw new DALException(e, DALException.ExceptionCode.UtenteElenco);
            }

            return res;
        }

        /// <summary>
        /// Verifica l'identità fiscale tra il medico fornito sulla base del codice 
        /// fiscale presente in associazione sul medico locale ed il medico titolare
        /// </summary>
        /// <param name="medico"></param>
        /// <returns></returns>
        internal Boolean TryGetMedico(ref Medico medico)
        {
            // The full list is rebuilt from the database on every call.
            List<Medico> elenco = GetElencoMedici();

            // A null medico or a null IDs collection raises NullReferenceException here, not a
            // DALException.
            String codiceFiscale = medico.IDs.GetIDbyCodeSystem(Model.Entita.CodeSystemName.MEFCF).Code;
            foreach (Medico m in elenco)
            {
                if (m.CodiceFiscale == codiceFiscale)
                {
                    // On a match, the caller's reference is replaced by the list instance, so any
                    // other data on the object passed in is discarded.
                    medico = m;
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Fornisce gli estremi del medico titolare dell'archivio
        /// </summary>
        /// <param name="paziente">Paziente da verificare</param>
        /// <param name="medico">Istanza Medico</param>
        /// <returns>true se il Medico trovato, false altrimenti</returns>
        internal Boolean TryGetMedicoPaziente(Paziente paziente, out Medico medico)
        {
            // Only the null check uses the patient; the lookup itself is keyed on the archive
            // holder's name.
            if (paziente == null)
                throw new DALException(DALException.ExceptionCode.NullParameter);

            try
            {
                DataTable dt = new DataTable();
                String esito = Utils.oGB.MyDB.GetDataTable(ref dt, String.Format("SELECT rowguid FROM fpf_utenti WHERE utente = '{0}'", EscapeSqlValue(Utils.oGB.MyDB.Titolare.titolare_archivio)));
                // "NF" is treated as not found rather than as an error. If several rows match,
                // only the first is read.
                if (esito != "OK" && esito != "NF")
                    throw new Exception(esito);
                if (esito == "OK" && dt.Rows.Count > 0)
                {
                    Record_Utenti _utente = new Record_Utenti();
                    _utente.ReadByGuid(dt.Rows[0].Field<Guid>("rowguid"), ref Utils.oGB.MyDB);
                    if (_utente.rc == "OK")
                    {
                        medico = Helper.ConvertMedicoFromFpfToIntegra(_utente);
                        return true;
                    }
                }

                // The out parameter is set to null on every false path.
                medico = null;
                return false;
            }
            catch (Exception ex)
            {
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new DALException(ex, DALException.ExceptionCode.UtenteLeggiMedicoTitolare);
            }
        }

        /// <summary>
        /// Aggiorna l'utente con il nuovo dato fornito 
        /// </summary>
        /// <param name="medico">Medico</param>
        internal void UpdateMedico(Medico medico)
        {
            // There is no wrapping or logging here, so exceptions from conversion or Update reach
            // the caller as raised.
            Helper.ConvertMedicoFromIntegraToDFD(medico).Update(ref Utils.oGB.MyDB);
        }


        /// <summary>
        /// Fills the record supplied by the caller. It returns true when the read status is "OK",
        /// and false for "NF", for no matching row, or for a query status other than "OK". Any
        /// other read status is raised and wrapped as UtenteGetByIdentificationType.
        /// </summary>
        private Boolean GetMedicoByCodiceFiscale(string codice_fiscale, ref Record_Utenti utenteDFD)
        {
            try
            {
                DataTable dt = new DataTable();
                String esito = Utils.oGB.MyDB.GetDataTable(ref dt, String.Format("SELECT rowguid FROM fpf_utenti WHERE codice_fiscale = '{0}'", EscapeSqlValue(codice_fiscale)));
                if (esito == "OK" && dt.Rows.Count > 0)
                {
                    utenteDFD.ReadByGuid(dt.Rows[0].Field<Guid>("rowguid"), ref Utils.oGB.MyDB);
                    if (utenteDFD.rc != "OK" && utenteDFD.rc != "NF")
                        throw new Exception(utenteDFD.rc);
                    else if (utenteDFD.rc == "OK")
                        return true;
                    else if (utenteDFD.rc == "NF")
                        return false;
                }
            }
            catch (Exception e)
            {
                DalIntegraLogger.Current.Error(e.Message.ToString(), e);
                throw new DALException(e, DALException.ExceptionCode.UtenteGetByIdentificationType, "fiscale");
            }
            // Query failures do not throw here: they fall through to false, unlike in
            // GetElencoUtenti.
            return false;
        }

        private static String EscapeSqlValue(Object value)
        {
            // Doubling quotes keeps a value inside its SQL literal, so O'Neil becomes O''Neil. A
            // null value becomes an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

    }
}
