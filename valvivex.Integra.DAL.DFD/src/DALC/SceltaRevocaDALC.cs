/*
 * Reads and writes a patient's choice/revocation data, which lives on the patient's registry
 * record rather than in separate rows. Each method turns the patient code into a Guid, loads that
 * record from the shared handle Utils.oGB.MyDB, and then compares or converts its enrolment and
 * revocation fields. Saving and updating share one path: it reads the record, overwrites its
 * fields from the domain object and writes it back. VerificaIscrizioni walks every stored patient
 * against a caller-supplied dictionary and marks each entry as unchanged, to update or to insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.DAL.DFD.Exceptions;
using valvivex.Integra.Exceptions;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Soggetti;
using DFDDB_core;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Data Access Layer Component for SceltaRevoca
    /// </summary>
    internal class SceltaRevocaDALC : DALCBase
    {
        /// <summary>
        /// Verifica l'esistenza di una particolare Scelta/Revoca
        /// </summary>
        /// <param name="codePaziente">codice univoco Paziente</param>
        /// <param name="dataScelta">data scelta revoca</param>
        /// <returns>true se la scelta/revoca del Paziente è presente nel sistema</returns>
        internal Boolean ExistsSceltaRevocaPaziente(String codePaziente, DateTime dataScelta)
        {
            Guid paziente;
            // A non-empty code that does not parse as a Guid is rejected with the same
            // NullParameter code as a null or empty one.
            if (String.IsNullOrEmpty(codePaziente) || !Helper.TryParseGuid(codePaziente, out paziente))
                throw new DALException(DALException.ExceptionCode.NullParameter);

            Record_Assistito_Anagrafica paz = new Record_Assistito_Anagrafica();
            paz.ReadByGuid(paziente, ref Utils.oGB.MyDB);
            // rc holds the record's status string, and any value other than "OK" is thrown as a
            // plain Exception carrying that status.
            if (paz.rc != "OK")
                throw new Exception(paz.rc);

            // DateTime equality compares ticks, so the time of day counts: a stored 2020-03-01
            // 00:00 against a requested 2020-03-01 10:30 returns false.
            return paz.iscrizione_data == dataScelta;
        }


        /// <summary>
        /// Restituisce i dati di una particolare Scelta/Revoca di un paziente
        /// </summary>
        /// <param name="codePaziente">codice univoco del paziente</param>
        /// <param name="dataScelta">data scelta revoca</param>
        /// <returns>la Scelta/Revoca, null se non corrisponde alla data indicata</returns>
        internal SceltaRevoca GetSceltaRevocaPaziente(String codePaziente, DateTime? dataScelta)
        {
            Guid paziente;

            if (String.IsNullOrEmpty(codePaziente) || !Helper.TryParseGuid(codePaziente, out paziente))
                throw new DALException(DALException.ExceptionCode.NullParameter);

            Record_Assistito_Anagrafica paz = new Record_Assistito_Anagrafica();
            paz.ReadByGuid(paziente, ref Utils.oGB.MyDB);
            // This check sits outside the try block, so a failed read reaches the caller as a
            // plain Exception and not as PazienteSceltaRevocaNonTrovato.
            if (paz.rc != "OK")
                throw new Exception(paz.rc);

            try
            {
                // A null dataScelta skips the filter and converts whatever the record holds. With
                // a date, a stored 1 Jan 1800 always yields null, even when that same date is
                // requested; any other mismatch also yields null.
                if (dataScelta.HasValue && (paz.iscrizione_data == new DateTime(1800, 1, 1) || paz.iscrizione_data != dataScelta.Value))
                    return null;

                return Helper.ConvertSceltaRevocaFromFpfToIntegra(paz);
            }
            catch (Exception ex)
            {
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                // The date appears in the error as dd/MM/yyyy, or as null when none was given.
                throw new DALException(ex, DALException.ExceptionCode.PazienteSceltaRevocaNonTrovato, dataScelta?.ToString("dd/MM/yyyy"), codePaziente);
            }
        }

        /// <summary>
        /// Restituisce l'elenco delle scelte/revoche di un paziente
        /// </summary>
        /// <param name="codePaziente">codice univoco del paziente</param>
        /// <returns>l'elenco delle Scelte/Revoche</returns>
        internal IList<SceltaRevoca> GetScelteRevochePaziente(String codePaziente)
        {
            Guid paziente;
            if (String.IsNullOrEmpty(codePaziente) || !Helper.TryParseGuid(codePaziente, out paziente))
                throw new DALException(DALException.ExceptionCode.NullParameter);

            Record_Assistito_Anagrafica paz = new Record_Assistito_Anagrafica();
            paz.ReadByGuid(paziente, ref Utils.oGB.MyDB);

            try
            {
                List<SceltaRevoca> result = new List<SceltaRevoca>();

                // Passing null skips the date filter, so the list always holds exactly one entry.
                // If the nested read fails, its plain Exception is caught below and surfaces as
                // PazienteScelteRevocheNonTrovate.
                result.Add(GetSceltaRevocaPaziente(codePaziente, null));

                return result;
            }
            catch (Exception ex)
            {
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new DALException(ex, DALException.ExceptionCode.PazienteScelteRevocheNonTrovate, codePaziente);
            }
        }


        /// <summary>
        /// Rimozione di una singola scelta/revoca di un paziente: verifica soltanto i parametri
        /// </summary>
        /// <param name="codePaziente">codice univoco del paziente</param>
        /// <param name="dataScelta">data scelta revoca</param>
        internal void RemoveSceltaRevocaPaziente(String codePaziente, DateTime dataScelta)
        {
            Guid paziente;
            if (String.IsNullOrEmpty(codePaziente) || !Helper.TryParseGuid(codePaziente, out paziente))
                throw new DALException(DALException.ExceptionCode.NullParameter);
        }


        /// <summary>
        /// Rimozione delle scelte/revoche di un paziente: verifica soltanto i parametri
        /// </summary>
        /// <param name="codePaziente">codice univoco del paziente</param>
        internal void RemoveScelteRevocaPaziente(String codePaziente)
        {
            Guid paziente;
            if (String.IsNullOrEmpty(codePaziente) || !Helper.TryParseGuid(codePaziente, out paziente))
                throw new DALException(DALException.ExceptionCode.NullParameter);
        }

        /// <summary>
        /// Salva una scelta revoca così come appena creata lato dominio
        /// </summary>
        /// <param name="paziente"></param>
        internal void SaveSceltaRevocaPaziente(Paziente paziente)
        {
            // Creation and update take the same path, and neither inserts a record, so the patient
            // record must already exist.
            SaveOrUpdateSceltaRevocaPaziente(paziente);
        }

        /// <summary>
        /// Aggiorna la scelta/revoca del paziente, individuato a partire
        /// dall'ID sul server
        /// </summary>
        /// <param name="paziente"></param>
        internal void UpdateSceltaRevocaPaziente(Paziente paziente)
        {
            SaveOrUpdateSceltaRevocaPaziente(paziente);
        }

        private void SaveOrUpdateSceltaRevocaPaziente(Paziente paziente)
        {
            Guid _paz_id;
            // The patient, its IDs, a CODICEINTERNOAPPLICATIVOCC ID that parses as a Guid, and
            // DatiSceltaRevoca are all required. If any is missing, the method throws before
            // touching the database.
            if (paziente == null
                || paziente.IDs == null
                || paziente.IDs.GetIDbyCodeSystem(CodeSystemName.CODICEINTERNOAPPLICATIVOCC) == null
                || !Helper.TryParseGuid(paziente.IDs.GetIDbyCodeSystem(CodeSystemName.CODICEINTERNOAPPLICATIVOCC).Code, out _paz_id)
                || paziente.DatiSceltaRevoca == null
            )
                throw new DALException(DALException.ExceptionCode.NullParameter);

            try
            {
                Record_Assistito_Anagrafica _paz = new Record_Assistito_Anagrafica();
                _paz.ReadByGuid(_paz_id, ref Utils.oGB.MyDB);

                // Conversion and Update run only after a successful read. The single rc check
                // below therefore catches a failed read, and it also sees whatever status Update
                // leaves in rc.
                if (_paz.rc == "OK")
                {
                    Helper.ConvertSceltaRevocaFromIntegraToFpf(paziente.DatiSceltaRevoca, ref _paz);
                    _paz.Update(ref Utils.oGB.MyDB, true);
                }

                if (_paz.rc != "OK")
                    throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02050, _paz_id.ToString(), paziente.DatiSceltaRevoca.DataScelta?.ToString("dd/MM/yyyy"), _paz.rc);
            }
            catch (IntegraException iex)
            {
                // Exceptions of type IntegraException are logged and rethrown unchanged, so their
                // type and code survive. All others are wrapped as PazienteAggiornaSceltaRevoca.
                DalIntegraLogger.Current.Error(iex.Message.ToString(), iex);
                throw;
            }
            catch (Exception ex)
            {
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new DALException(ex, DALException.ExceptionCode.PazienteAggiornaSceltaRevoca, _paz_id.ToString(), paziente.DatiSceltaRevoca.DataScelta?.ToString("dd/MM/yyyy"));
            }
        }

        /// <summary>
        /// Fornisce un elenco di pazienti e lo stato di scelta sugli stessi rispetto 
        /// al medico titolare di tale scelta 
        /// </summary>
        /// <param name="medico"></param>
        /// <param name="pazienti"></param>
        internal void VerificaIscrizioni(Medico medico, ref Dictionary<Paziente, AzioneAllineamentoScelta> pazienti)
        {
            // Only the doctor is validated here. A null dictionary would fail inside the try block
            // and be reported as PazienteVerificaIscrizioni.
            if (medico == null || String.IsNullOrEmpty(medico.CodiceFiscale))
                throw new DALException(DALException.ExceptionCode.NullParameter);

            try
            {
                DataTable dt = new DataTable();
                // Every row of fpf_pazienti costs one extra ReadByGuid call. If the query status
                // is not "OK", the method returns without touching the dictionary and without
                // raising an error.
                if(Utils.oGB.MyDB.GetDataTable(ref dt, "select rowguid from fpf_pazienti") == "OK")
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        Record_Assistito_Anagrafica anagrafica = new Record_Assistito_Anagrafica();
                        // rc is not checked after this read. Records that yield an empty
                        // codice_fiscale are skipped below.
                        anagrafica.ReadByGuid(row.Field<Guid>("rowguid"), ref Utils.oGB.MyDB);

                        String codicePaziente = anagrafica.codice_fiscale;

                        if (!String.IsNullOrEmpty(codicePaziente))
                            if (pazienti.Any(p => p.Key.CodiceFiscale == codicePaziente))
                            {
                                // The match is on CodiceFiscale, not on key equality. When several
                                // keys share a code, the first one found is updated.
                                var p = pazienti.FirstOrDefault(k => k.Key.CodiceFiscale == codicePaziente);

                                /* verifica dell'allineamento della scelta/revoca */
                                DateTime? _data_scelta = Helper.dfdDateTimeToIntegra(anagrafica.iscrizione_data);
                                DateTime? _data_rev = Helper.dfdDateTimeToIntegra(anagrafica.revoca_data);

                                // The dates are compared as nullables, so two nulls count as
                                // equal. For example, a domain DataScelta of 2021-05-10 with no
                                // DataRevoca matches a record whose converted dates are 2021-05-10
                                // and null, giving Id. Any difference gives Update.
                                if (p.Key.DatiSceltaRevoca.DataScelta == _data_scelta && p.Key.DatiSceltaRevoca.DataRevoca == _data_rev)
                                    pazienti[p.Key] = AzioneAllineamentoScelta.Id;
                                else
                                    pazienti[p.Key] = AzioneAllineamentoScelta.Update;
                            }
                            else
                            {
                                // Patients stored locally but absent from the dictionary are added
                                // as Insert. Dictionary entries whose fiscal code matches no
                                // stored record keep their existing value.
                                pazienti.Add(Helper.ConvertPazienteFromFpfToIntegra(anagrafica), AzioneAllineamentoScelta.Insert);
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one midway through the scan, is wrapped here. Changes
                // already made to the dictionary remain in place.
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new DALException(ex, DALException.ExceptionCode.PazienteVerificaIscrizioni);
            }
        }
    }
}
