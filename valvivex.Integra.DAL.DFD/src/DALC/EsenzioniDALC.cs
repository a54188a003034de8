/*
 * Reads, inserts, updates and deletes a patient's exemption records through Record_Esenzione on
 * the shared Utils.oGB.MyDB connection. Every public entry point first turns the patient code into
 * an external row guid with Helper.getExternalRowguidPaziente and rejects bad input with
 * INVALID_INPUT_PARAM before any database work. Search, removal and update find a record by a key
 * made of the exemption code, optionally followed by "." and the problem code. Each record
 * operation reports through its rc string, and any rc other than the expected ones becomes an
 * exception that is logged and wrapped in a DALException with an operation-specific code.
 */
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Model;
using DFDDB_core;
using System;
using System.Data;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Classe che gestisce le Esenzioni dell'Integra
    /// </summary>
    internal class EsenzioniDALC : DALCBase
    {
        /// <summary>
        /// Metodo che verifica l'esistenza di un'esenzione per quel paziente
        /// </summary>
        /// <param name="codePaziente"></param>
        /// <param name="esenzione"></param>
        /// <returns></returns>
        internal bool ExistsEsenzionePaziente(string codePaziente, valvivex.Integra.Model.CustomTypes.Esenzione esenzione)
        {
            System.Guid idPaziente;
            // Validation runs outside the try block, so an unknown patient code, a null exemption
            // or an empty exemption code raises INVALID_INPUT_PARAM directly and is not logged.
            if (!Helper.getExternalRowguidPaziente(codePaziente, out idPaziente)
                || (esenzione == null) || String.IsNullOrEmpty(esenzione.GetCodiceEsenzione()))
            {
                throw new DALException(DALException.ExceptionCode.INVALID_INPUT_PARAM);
            }

            try
            {
                var codEsenzione = esenzione.GetCodiceEsenzione();
                // The search key is the exemption code alone, or code "." problem; for example
                // code "A1" with problem "2" gives "A1.2". The same composition is used by removal
                // and update, so records must be stored with this key for them to be found.
                if (!String.IsNullOrEmpty(esenzione.GetCodiceProblema()))
                {
                    codEsenzione = String.Concat(codEsenzione, ".", esenzione.GetCodiceProblema());
                }
                var esenzioneDFD = new Record_Esenzione();
                // Search fills rc on the record object; the outcome is read from rc only, not from
                // a return value.
                esenzioneDFD.Search(codEsenzione, idPaziente, ref Utils.oGB.MyDB);
                if (esenzioneDFD.rc == "OK")
                    return true;
                if (esenzioneDFD.rc == "NF")
                    return false;
                // Any rc other than "OK" (returns true) or "NF" (returns false) is raised here and
                // then caught below, so the caller sees it wrapped as INDFD_14044.
                throw new Exception(esenzioneDFD.rc);
            }
            catch (Exception exc)
            {
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                // The error carries the bare exemption code and the caller's patient code, not the
                // composite key or the resolved guid.
                throw new DALException(exc, DALException.ExceptionCode.INDFD_14044, esenzione.GetCodiceEsenzione(), codePaziente);
            }
        }

        /// <summary>
        /// Metodo che elimina un'eventuale esenzione di un paziente
        /// </summary>
        /// <param name="codePaziente"></param>
        /// <param name="esenzione"></param>
        internal void RemoveEsenzionePaziente(string codePaziente, valvivex.Integra.Model.CustomTypes.Esenzione esenzione)
        {
            System.Guid idPaziente;
            if (!Helper.getExternalRowguidPaziente(codePaziente, out idPaziente)
             || (esenzione == null) || String.IsNullOrEmpty(esenzione.GetCodiceEsenzione()))
            {
                throw new DALException(DALException.ExceptionCode.INVALID_INPUT_PARAM);
            }
            // After validating and resolving the patient, the work is delegated to the guid
            // overload.
            RemoveEsenzionePaziente(idPaziente, esenzione);
        }

        /// <summary>
        /// This overload performs no validation of its own, so callers using it directly must pass
        /// a non-null exemption with a code. A missing record is not an error: rc "NF" skips the
        /// delete and the method returns normally. After a Delete, the rc check below tests the
        /// result of the delete rather than of the search.
        /// </summary>
        internal void RemoveEsenzionePaziente(System.Guid extGuidPaziente, valvivex.Integra.Model.CustomTypes.Esenzione esenzione)
        {
            try
            {
                var codEsenzione = esenzione.GetCodiceEsenzione();
                if (!String.IsNullOrEmpty(esenzione.GetCodiceProblema()))
                {
                    codEsenzione = String.Concat(codEsenzione, ".", esenzione.GetCodiceProblema());
                }
                var esenzioneDFD = new Record_Esenzione();
                esenzioneDFD.Search(codEsenzione, extGuidPaziente, ref Utils.oGB.MyDB);
                if (esenzioneDFD.rc == "OK")
                    esenzioneDFD.Delete(ref Utils.oGB.MyDB);
                // ##### Intenzionalmente se non trovo l'esenzione ritorno OK #####
                if ((esenzioneDFD.rc != "OK") & (esenzioneDFD.rc != "NF"))
                    throw new Exception(esenzioneDFD.rc);
            }
            catch (Exception exc)
            {
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                // The patient is reported by guid here, because this overload never sees the
                // original patient code.
                throw new DALException(exc, DALException.ExceptionCode.INDFD_14042, esenzione.GetCodiceEsenzione(), extGuidPaziente.ToString());
            }
        }

        /// <summary>
        /// Metodo che cancella tutte le esenzioni di un paziente
        /// </summary>
        /// <param name="codePaziente"></param>
        internal void RemoveEsenzioniPaziente(string codePaziente)
        {
            System.Guid idPaziente;
            // Only the patient code is validated, since every exemption row of that patient is
            // removed.
            if (!Helper.getExternalRowguidPaziente(codePaziente, out idPaziente))
            {
                throw new DALException(DALException.ExceptionCode.INVALID_INPUT_PARAM);
            }
            try
            {
                // Exemption rows are linked to the patient through the codice column, which holds
                // the patient's external guid.
                var query = string.Format("SELECT rowguid FROM fpf_esenzioni WHERE codice = '{0}'", idPaziente.ToString());
                var output = new System.Data.DataTable();
                // If the query does not return "OK", the method returns without deleting anything
                // and without raising an error.
                if (Utils.oGB.MyDB.GetDataTable(ref output, query) == "OK")
                {
                    foreach (System.Data.DataRow dr in output.Rows)
                    {
                        var esenzioneDFD = new Record_Esenzione();
                        // Each row is reloaded by its own rowguid and then deleted. Only the rc
                        // left by Delete is checked, and the first failure stops the loop, so rows
                        // deleted before it stay deleted.
                        esenzioneDFD.ReadByGuid(dr.Field<System.Guid>("rowguid"), ref Utils.oGB.MyDB);
                        esenzioneDFD.Delete(ref Utils.oGB.MyDB);
                        if (esenzioneDFD.rc != "OK")
                            throw new Exception(esenzioneDFD.rc);
                    }
                }
            }
            catch (Exception exc)
            {
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                throw new DALException(exc, DALException.ExceptionCode.INDFD_14043, codePaziente);
            }
        }

        /// <summary>
        /// Metodo che salva le informazioni relative all'esenzione di un paziente
        /// </summary>
        /// <param name="codePaziente"></param>
        /// <param name="esenzione"></param>
        internal void SaveEsenzionePaziente(string codePaziente, valvivex.Integra.Model.CustomTypes.Esenzione esenzione)
        {
            System.Guid idPaziente;
            if (!Helper.getExternalRowguidPaziente(codePaziente, out idPaziente)
                || (esenzione == null) || String.IsNullOrEmpty(esenzione.GetCodiceEsenzione()))
            {
                throw new DALException(DALException.ExceptionCode.INVALID_INPUT_PARAM);
            }
            try
            {
                // The converter builds a fresh DFD record from the model exemption. codice is set
                // afterwards, so the patient link always comes from the resolved guid.
                var esenzioneDFD = Helper.ConvertEsenzioneFromIntegraToDFD(esenzione);
                esenzioneDFD.codice = idPaziente;
                esenzioneDFD.Insert(ref Utils.oGB.MyDB);
                // A failed Insert raises a DFDDALException carrying the exemption code, the
                // patient guid and the rc.
                if (esenzioneDFD.rc != "OK")
                    throw new DFD.Exceptions.DFDDALException(DFD.Exceptions.DFDDALException.ExceptionCode.INTDFDDAL_02040, esenzione.GetCodiceEsenzione(), idPaziente.ToString(), esenzioneDFD.rc);
            }
            catch (valvivex.Integra.Exceptions.IntegraException exc)
            {
                // IntegraException instances are logged and rethrown unchanged, so they are not
                // wrapped a second time into INDFD_14040.
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                throw;
            }
            catch (Exception exc)
            {
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                throw new DALException(exc, DALException.ExceptionCode.INDFD_14040, esenzione.GetCodiceEsenzione(), codePaziente);
            }
        }

        /// <summary>
        /// Metodo che aggiorna le informazioni relative all'esenzione di un paziente
        /// </summary>
        /// <param name="codePaziente"></param>
        /// <param name="esenzione"></param>
        internal void UpdateEsenzionePaziente(string codePaziente, valvivex.Integra.Model.CustomTypes.Esenzione esenzione)
        {
            System.Guid idPaziente;
            if (!Helper.getExternalRowguidPaziente(codePaziente, out idPaziente)
                || (esenzione == null) || String.IsNullOrEmpty(esenzione.GetCodiceEsenzione()))
            {
                throw new DALException(DALException.ExceptionCode.INVALID_INPUT_PARAM);
            }

            try
            {
                var esenzioneDFD = new Record_Esenzione();
                var codEsenzione = esenzione.GetCodiceEsenzione();
                if (!String.IsNullOrEmpty(esenzione.GetCodiceProblema()))
                {
                    codEsenzione = String.Concat(codEsenzione, ".", esenzione.GetCodiceProblema());
                }
                // The record is looked up by the same composite key that ExistsEsenzionePaziente
                // uses.
                esenzioneDFD.Search(codEsenzione, idPaziente, ref Utils.oGB.MyDB);
                if (esenzioneDFD.rc == "OK")
                {
                    // ##### Valorizzo solo i campi dell'esenzione e preservo i campi modificati da UI #####
                    Helper.ConvertEsenzioneFromIntegraToDFD(esenzione, ref esenzioneDFD);
                    esenzioneDFD.codice = idPaziente;
                    esenzioneDFD.Update(ref Utils.oGB.MyDB);
                    if (esenzioneDFD.rc != "OK")
                        throw new DFD.Exceptions.DFDDALException(DFD.Exceptions.DFDDALException.ExceptionCode.INTDFDDAL_02040, esenzione.GetCodiceEsenzione(), idPaziente.ToString(), esenzioneDFD.rc);
                }
                else if (esenzioneDFD.rc != "NF")
                    throw new Exception(esenzioneDFD.rc);
            }
            catch (valvivex.Integra.Exceptions.IntegraException exc)
            {
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                throw;
            }
            catch (Exception exc)
            {
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
                throw new DALException(exc, DALException.ExceptionCode.INDFD_14041, esenzione.GetCodiceEsenzione(), codePaziente);
            }
        }   
    }
}
