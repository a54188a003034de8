/*
 * Translates patients, exemptions, choice/revocation data and doctors between the DFDDB_core
 * record types and the Integra model, in both directions, mostly as extension methods. Reading
 * from the records yields Integra objects. Writing copies Integra values into a record the caller
 * supplies, so fields with no matching source value keep what the record already held. Several
 * conversions query lookup tables through the shared connection Utils.oGB.MyDB and read the
 * holder's data from Utils.oGB.obj_Titolare, so that global state must be set up before any call.
 * Absent dates cross the boundary as the sentinel 1800-01-01 on the record side and as null on the
 * Integra side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using valvivex.Integra.Model;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.CustomTypes;
using DFDDB_core;
using valvivex.Integra.DAL.FSE.Fascicolo;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Model.Exceptions;
using valvivex.Integra.DAL.DFD.DALC;
using valvivex.Integra.DAL.Helpers;

namespace valvivex.Integra.DAL.DFD
{
    /// <summary>
    /// Stateless static holder; every database access goes through the global Utils.oGB rather than
    /// through a connection passed in.
    /// </summary>
    internal static class Helper
    {
        #region Convert da FPF a Integra
        //FPF ==> INTEGRA

        /// <summary>
        /// Converte un paziente da FPF ad Integra
        /// </summary>
        /// <param name="anagraficaDFD">Paziente FPF</param>
        /// <returns>Integra Paziente</returns>
        internal static Paziente ConvertPazienteFromFpfToIntegra(this Record_Assistito_Anagrafica anagraficaDFD)
        {
            // Builds a fresh Paziente, so nothing here merges with an existing Integra object;
            // every field below comes from the record alone.
            var paziente = new Paziente();

            // The type is worked out first because the choice of code system for the fiscal code
            // below depends on it.
            paziente.Tipo = GetTipoAssistito(anagraficaDFD);

            // The numeric record key becomes the internal application ID, in string form.
            paziente.AddID(anagraficaDFD.id_assistito.ToString(), CodeSystemName.CODICEINTERNOAPPLICATIVOCC);

            if (paziente.Slots == null)
            {
                paziente.Slots = new Model.Liste.SlotCollection();
            }

            // For an STP patient the value in codice_fiscale is filed under the STP code system
            // instead of MEFCF, so later lookups by MEFCF find nothing for that patient.
            if (paziente.Tipo == TipoAssistito.STP)
                paziente.IDs.Add(new ID(anagraficaDFD.codice_fiscale, CodeSystemName.STP));
            else
                paziente.IDs.Add(new ID(anagraficaDFD.codice_fiscale, CodeSystemName.MEFCF));

            paziente.Cognome = anagraficaDFD.cognome;
            paziente.Nome = anagraficaDFD.nome;
            paziente.DataNascita = anagraficaDFD.nascita_data;
            paziente.CodiceASLAppartenenza = anagraficaDFD.asl_assistenza;
            paziente.CodiceASLResidenza = anagraficaDFD.asl_appartenenza;

            // Any value other than exactly "M", including null or empty, becomes "Femmina"; the
            // reverse conversion turns "Maschio" back into "M" and "Femmina" into "F".
            paziente.Sesso = anagraficaDFD.sesso == "M" ? "Maschio" : "Femmina";

            // Exactly one FSE consent is always produced: RILASCIATO when the record flag parses
            // as true, NEGATO otherwise.
            Consenso conFSE = new Consenso() { Stato = ValidateData.StringToBool(anagraficaDFD.consenso_FSE) ? Consenso.StatoConsenso.RILASCIATO : Consenso.StatoConsenso.NEGATO, Tipo = Consenso.TipoConsenso.FSE };
            // DateTime.MinValue on the record means no consent date, so Data stays unset rather
            // than carrying year 1.
            if (anagraficaDFD.data_consenso_FSE != DateTime.MinValue)
            {
                conFSE.Data = anagraficaDFD.data_consenso_FSE;
            }
            // The consent list is replaced, not appended to, so it holds only the FSE consent
            // built above.
            paziente.Consensi = new Model.Liste.ConsensiCollection();
            paziente.Consensi.Add(conFSE);

            // A "999" prefix is removed before storing, mirroring the prefix the reverse
            // conversion adds: "999100" becomes "100", while "100" is kept as is.
            if (anagraficaDFD.nazionalita_codice != null && !String.IsNullOrEmpty(anagraficaDFD.nazionalita_codice))
            {
                paziente.Cittadinanza = new ID(anagraficaDFD.nazionalita_codice.StartsWith("999") ? anagraficaDFD.nazionalita_codice.Substring(3) : anagraficaDFD.nazionalita_codice, CodeSystemName.ISTATCITTADINANZA);
            }

            // The 1800-01-01 sentinel turns into null here, so a patient never chosen or revoked
            // has no dates.
            paziente.DatiSceltaRevoca.DataScelta = dfdDateTimeToIntegra(anagraficaDFD.iscrizione_data);
            paziente.DatiSceltaRevoca.DataRevoca = dfdDateTimeToIntegra(anagraficaDFD.revoca_data);
            paziente.DatiSceltaRevoca.MotivoRevoca = anagraficaDFD.revoca_causa;

            // Only the birth comune is built without a CAP, since the record holds no birth
            // postcode.
            paziente.ComuneNascita = new Comune(anagraficaDFD.nascita_luogo_ISTAT, anagraficaDFD.nascita_luogo, anagraficaDFD.nascita_provincia);
            paziente.ComuneResidenza = new Comune(anagraficaDFD.residenza_comune_ISTAT, anagraficaDFD.residenza_comune, anagraficaDFD.residenza_provincia, anagraficaDFD.residenza_cap);
            // Street and house number are joined into one string; the reverse conversion writes
            // the joined string back into residenza_indirizzo alone.
            paziente.IndirizzoResidenza = ValidateData.Componi_Indirizzo_Con_Civico(anagraficaDFD.residenza_indirizzo, anagraficaDFD.residenza_indirizzo_civico);

            paziente.ComuneDomicilio = new Comune(anagraficaDFD.domicilio_comune_ISTAT, anagraficaDFD.domicilio_comune, anagraficaDFD.domicilio_provincia, anagraficaDFD.domicilio_cap);
            paziente.IndirizzoDomicilio = ValidateData.Componi_Indirizzo_Con_Civico(anagraficaDFD.domicilio_indirizzo, anagraficaDFD.domicilio_indirizzo_civico);

            // Optional identifiers and contacts are added only when present, so empty record
            // fields leave no empty entries in the lists.
            if (!String.IsNullOrEmpty(anagraficaDFD.numero_libretto))
            {
                paziente.IDs.Add(new ID(anagraficaDFD.numero_libretto, CodeSystemName.ANAGRAFICAPAZIENTISSN));
            }

            if (!String.IsNullOrEmpty(anagraficaDFD.email))
            {
                paziente.Recapiti.Add(new Recapito(anagraficaDFD.email, RecapitoTypeName.EMAIL));
            }

            if (!String.IsNullOrEmpty(anagraficaDFD.residenza_telefono))
            {
                paziente.Recapiti.Add(new Recapito(anagraficaDFD.residenza_telefono, RecapitoTypeName.TELEFONORESIDENZA));
            }

            if (!String.IsNullOrEmpty(anagraficaDFD.cellulare))
            {
                paziente.Recapiti.Add(new Recapito(anagraficaDFD.cellulare, RecapitoTypeName.TELEFONOCELLULARE));
            }

            if (!String.IsNullOrEmpty(anagraficaDFD.domicilio_telefono))
            {
                paziente.Recapiti.Add(new Recapito(anagraficaDFD.domicilio_telefono, RecapitoTypeName.TELEFONODOMICILIO));
            }

            // Each exemption is converted on its own, and each conversion can read the regional
            // exemption table.
            foreach (Record_Esenzione esenzione in anagraficaDFD.esenzioni)
            {
                paziente.Esenzioni.Add(ConvertEsenzioneFromFpfToIntegra(esenzione));
            }

            // The attending doctor is attached only when its fiscal code equals the holder's; a
            // patient of any other doctor is returned with Medico unset.
            if (!String.IsNullOrEmpty(anagraficaDFD.medico_curante))
            {
                if (Utils.oGB.obj_Titolare.Codice_Fiscale_Titolare == anagraficaDFD.medico_curante)
                {
                    Medico medico = new Medico();
                    medico.AddID(anagraficaDFD.medico_curante, CodeSystemName.MEFCF);

                    // TryGetMedico takes the doctor by reference, so whatever it loads lands in
                    // the same object assigned below.
                    UtentiDALC udalc = new UtentiDALC();
                    udalc.TryGetMedico(ref medico);

                    paziente.Medico = medico;
                }
            }

            return paziente;
        }
        #endregion

        #region Convert da Integra a FPF
        //INTEGRA ==> FPF

        /// <summary>
        /// Converte un paziente da Integra ad FPF
        /// </summary>
        /// <param name="paziente">Integra Paziente</param>
        /// <returns>Paziente FPF</returns>
        internal static Record_Assistito_Anagrafica ConvertPazienteFromIntegraToFpf(this Paziente paziente)
        {
            // Starts from an empty record, so in this overload every field the conversion does not
            // set keeps the record's default value.
            Record_Assistito_Anagrafica anagraficaDFD = new Record_Assistito_Anagrafica();
            ConvertPazienteFromIntegraToFpf(paziente, ref anagraficaDFD);
            return anagraficaDFD;
        }

        /// <summary>
        /// Converte un paziente da Integra ad FPF
        /// </summary>
        /// <param name="paziente">Integra Paziente</param>
        /// <param name="anagraficaDFD">Paziente FPF</param>
        internal static void ConvertPazienteFromIntegraToFpf(this Paziente paziente, ref Record_Assistito_Anagrafica anagraficaDFD)
        {
            // Sets tipo_ricetta first; for an ordinary assistito this reads the record's current
            // value so that "ND" is kept.
            GetAssicuratoEstero(paziente.Tipo, ref anagraficaDFD);

            // Null strings become empty strings, so these three record fields are never left null.
            anagraficaDFD.codice_fiscale = (paziente.CodiceFiscale != null ? paziente.CodiceFiscale : String.Empty);
            anagraficaDFD.cognome = (paziente.Cognome != null ? paziente.Cognome : String.Empty);
            anagraficaDFD.nome = (paziente.Nome != null ? paziente.Nome : String.Empty);

            anagraficaDFD.nascita_data = paziente.DataNascita;

            // Residence and assistance ASL codes are written to the opposite-named record fields,
            // matching the crossed assignment used when reading.
            anagraficaDFD.asl_appartenenza = paziente.CodiceASLResidenza;
            anagraficaDFD.asl_assistenza = paziente.CodiceASLAppartenenza;

            // Only the first letter of the upper-cased value is stored, for example "Maschio"
            // gives "M".
            if (!String.IsNullOrEmpty(paziente.Sesso))
                anagraficaDFD.sesso = paziente.Sesso.ToUpper().Substring(0, 1);

            if (paziente.Consensi != null)
            {
                // Only the first FSE consent counts; consents of other types are ignored.
                Consenso conFse = paziente.Consensi.FirstOrDefault(c => c.Tipo == Consenso.TipoConsenso.FSE);
                if (conFse != null)
                {
                    // consenso_FSE and its date are written only when such a consent exists;
                    // otherwise the record keeps its previous values.
                    anagraficaDFD.consenso_FSE = ValidateData.BoolToString(conFse.Stato == Consenso.StatoConsenso.RILASCIATO);
                    if (conFse.Data.HasValue)
                    {
                        anagraficaDFD.data_consenso_FSE = conFse.Data.Value;
                    }
                }
            }

            if (paziente.Cittadinanza != null)
            {
                // The prefix stripped when reading is put back: code "100" is written as "999100".
                anagraficaDFD.nazionalita_codice = "999" + paziente.Cittadinanza.Code;
                anagraficaDFD.nazionalita = paziente.Cittadinanza.DisplayName;
            }

            // Birth place has two sources: an ISTAT comune code on the patient, or failing that
            // the code derived from the fiscal code.
            if (paziente.ComuneNascita != null && paziente.ComuneNascita.IDs != null && paziente.ComuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI) != null && !String.IsNullOrEmpty(paziente.ComuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code))
            {
                Record_tab_comuni comuneNascita = new Record_tab_comuni();
                // The comune table is read only when name or province is missing; when both are
                // present the record gets the patient's values and the empty lookup object is
                // never used.
                if (String.IsNullOrEmpty(paziente.ComuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName) || String.IsNullOrEmpty(paziente.ComuneNascita.Provincia))
                {
                    comuneNascita.search(ref Utils.oGB.MyDB, paziente.ComuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code, "", "", "", "", false);
                }

                // Each field prefers the patient's value and falls back to the table row, so name
                // and province can come from different sources.
                anagraficaDFD.nascita_luogo = (String.IsNullOrEmpty(paziente.ComuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName) ? comuneNascita.nome : paziente.ComuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName);
                anagraficaDFD.nascita_luogo_ISTAT = paziente.ComuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code;
                anagraficaDFD.nascita_provincia = (String.IsNullOrEmpty(paziente.ComuneNascita.Provincia) ? comuneNascita.provincia : paziente.ComuneNascita.Provincia);
            }
            else if (!String.IsNullOrEmpty(anagraficaDFD.codice_fiscale))
            {
                // Second path: with no usable ISTAT code, the birth comune is derived from the
                // fiscal code; if that yields null, the birth fields are left untouched.
                Comune comuneNascita = ComuniHelper.GetComuneDaCodiceFiscale(anagraficaDFD.codice_fiscale);
                if (comuneNascita != null)
                {
                    Record_tab_comuni ristabComuneNascita = new Record_tab_comuni();
                    // Same rule as the first path: the table is read only when the derived comune
                    // lacks a name or a province.
                    if (String.IsNullOrEmpty(comuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName) || String.IsNullOrEmpty(comuneNascita.Provincia))
                    {
                        ristabComuneNascita.search(ref Utils.oGB.MyDB, comuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code, "", "", "", "", false);
                    }

                    anagraficaDFD.nascita_luogo = (String.IsNullOrEmpty(comuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName) ? ristabComuneNascita.nome : comuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName);
                    anagraficaDFD.nascita_luogo_ISTAT = comuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code;
                    anagraficaDFD.nascita_provincia = (String.IsNullOrEmpty(comuneNascita.Provincia) ? ristabComuneNascita.provincia : comuneNascita.Provincia);
                }
            }

            // Health-booklet number and European card are copied only when present; a missing ID
            // leaves the field's earlier value.
            if (paziente.IDs != null)
            {
                if (paziente.IDs.GetIDbyCodeSystem(CodeSystemName.ANAGRAFICAPAZIENTISSN) != null)
                {
                    anagraficaDFD.numero_libretto = paziente.IDs.GetIDbyCodeSystem(CodeSystemName.ANAGRAFICAPAZIENTISSN).Code;
                }

                if (paziente.IDs.GetIDbyCodeSystem(CodeSystemName.TESSERATEAM) != null)
                {
                    anagraficaDFD.tessera_europea = paziente.IDs.GetIDbyCodeSystem(CodeSystemName.TESSERATEAM).Code;
                }
            }

            // Residence is written only when an ISTAT code is present; otherwise all residence
            // fields keep their earlier values.
            if (paziente.ComuneResidenza != null && paziente.ComuneResidenza.IDs != null && paziente.ComuneResidenza.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI) != null && !String.IsNullOrEmpty(paziente.ComuneResidenza.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code))
            {
                Record_tab_comuni ristabComuneResidenza = new Record_tab_comuni();
                // Unlike the birth path, the table is always read here, because
                // residenza_comune_codice can only come from the table row.
                ristabComuneResidenza.search(ref Utils.oGB.MyDB, paziente.ComuneResidenza.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code, "", "", "", "", false);

                anagraficaDFD.residenza_comune = (String.IsNullOrEmpty(paziente.ComuneResidenza.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName) ? ristabComuneResidenza.nome : paziente.ComuneResidenza.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName);
                anagraficaDFD.residenza_comune_ISTAT = paziente.ComuneResidenza.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code;
                // Province and CAP come straight from the patient with no table fallback, so they
                // can be written as null.
                anagraficaDFD.residenza_provincia = paziente.ComuneResidenza.Provincia;
                anagraficaDFD.residenza_cap = paziente.ComuneResidenza.CAP;

                anagraficaDFD.residenza_indirizzo = paziente.IndirizzoResidenza;
                
                anagraficaDFD.residenza_comune_codice = ristabComuneResidenza.codice;
            }

            // Domicile follows the residence rules, except that there is no comune code to store;
            // the table is read only to fill a missing name.
            if (paziente.ComuneDomicilio != null && paziente.ComuneDomicilio.IDs != null && paziente.ComuneDomicilio.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI) != null && !String.IsNullOrEmpty(paziente.ComuneDomicilio.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code))
            {
                Record_tab_comuni ristabComuneDomicilio = new Record_tab_comuni();
                ristabComuneDomicilio.search(ref Utils.oGB.MyDB, paziente.ComuneDomicilio.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code, "", "", "", "", false);

                anagraficaDFD.domicilio_comune = (String.IsNullOrEmpty(paziente.ComuneDomicilio.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName) ? ristabComuneDomicilio.nome : paziente.ComuneDomicilio.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName);
                anagraficaDFD.domicilio_comune_ISTAT = paziente.ComuneDomicilio.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code;
                anagraficaDFD.domicilio_provincia = paziente.ComuneDomicilio.Provincia;
                anagraficaDFD.domicilio_cap = paziente.ComuneDomicilio.CAP;

                anagraficaDFD.domicilio_indirizzo = paziente.IndirizzoDomicilio;
            }

            // Each contact type overwrites its field only when found; a found contact with a null
            // value clears the field to empty.
            if (paziente.Recapiti != null)
            {
                Recapito email = paziente.Recapiti.GetIDbyRecapitoType(RecapitoTypeName.EMAIL);
                if (email != null)
                {
                    anagraficaDFD.email = (email.Value != null ? email.Value : String.Empty);
                }

                Recapito telefonoRes = paziente.Recapiti.GetIDbyRecapitoType(RecapitoTypeName.TELEFONORESIDENZA);
                if (telefonoRes != null)
                {
                    anagraficaDFD.residenza_telefono = (telefonoRes.Value != null ? telefonoRes.Value : String.Empty);
                }

                Recapito cellulare = paziente.Recapiti.GetIDbyRecapitoType(RecapitoTypeName.TELEFONOCELLULARE);
                if (cellulare != null)
                {
                    anagraficaDFD.cellulare = (cellulare.Value != null ? cellulare.Value : String.Empty);
                }

                Recapito telefonoDom = paziente.Recapiti.GetIDbyRecapitoType(RecapitoTypeName.TELEFONODOMICILIO);
                if (telefonoDom != null)
                {
                    anagraficaDFD.domicilio_telefono = (telefonoDom.Value != null ? telefonoDom.Value : String.Empty);
                }
            }
        }
        #endregion

        #region Enseznioni
        /// <summary>
        /// Converte un'esenzione da FPF ad Integra
        /// </summary>
        /// <param name="dfdEsenzione">Esenzione FPF</param>
        /// <returns>Esenzione Integra</returns>
        internal static Esenzione ConvertEsenzioneFromFpfToIntegra(Record_Esenzione dfdEsenzione)
        {
            // Full SSN code as stored on the record, later split into exemption code and problem
            // code.
            string codiceESenzione = dfdEsenzione.codice_ssn;
            string codiceProblema = "";

            // Only "PA" exemptions are split, at the first dot: "ABC.123" gives exemption "ABC"
            // and problem "123". For other types a dot stays part of the exemption code.
            if (codiceESenzione.Contains(".") && dfdEsenzione.tipo_esenzione == "PA")
            {
                codiceProblema = codiceESenzione.Substring(codiceESenzione.IndexOf(".") + 1);
                codiceESenzione = codiceESenzione.Substring(0, codiceESenzione.IndexOf("."));
            }
            Esenzione esenzione = new Esenzione(codiceESenzione, CodeSystemName.CATALOGOREGIONALEESENZIONI);
            Record_tab_esenzioni esenzioneReg = new Record_tab_esenzioni();

            // The regional definition is looked up by database code and CIM first, when a database
            // code exists.
            if (dfdEsenzione.codice_banca_dati != "")
            {
                esenzioneReg.ReadByCodiceBancaDati(dfdEsenzione.codice_banca_dati, dfdEsenzione.cim, ref Utils.oGB.MyDB);
            }
            // When that first lookup ends with rc "NF", the lookup is retried by SSN code. The
            // full undivided code is used, problem suffix included.
            if (esenzioneReg.rc == "NF")
            {
                esenzioneReg.ReadBySSN(dfdEsenzione.codice_ssn, ref Utils.oGB.MyDB, true);
            }

            // Start of validity comes from the regional definition, while expiry comes from the
            // patient's own record.
            esenzione.InizioValidita = dfdDateTimeToIntegra(esenzioneReg.inizio_validita);
            esenzione.Scadenza = dfdDateTimeToIntegra(dfdEsenzione.scadenza);

            // A blocked record counts as coming from the regional network; otherwise it counts as
            // entered by the doctor (MMG). The reverse conversion sets bloccata from this value.
            esenzione.Provenienza = (dfdEsenzione.bloccata ? ProvenienzaEsenzione.ReteRegionale : ProvenienzaEsenzione.MMG);

            esenzione.NumeroAutorizzazione = dfdEsenzione.numero;

            if (!String.IsNullOrEmpty(codiceProblema))
            {
                // A problem is attached only for split "PA" codes; its description stays empty.
                esenzione.Problema = new Problema(codiceProblema, "");
            }

            return esenzione;
        }

        /// <summary>
        /// Converte un'esenzione da Integra ad FPF
        /// </summary>
        /// <param name="esenzione">Esenzione Integra</param>
        /// <returns>Esenzione FPF</returns>
        internal static Record_Esenzione ConvertEsenzioneFromIntegraToDFD(Esenzione esenzione)
        {
            // Starts from a new record, so the lookup branch below depends on the rc value a fresh
            // record starts with.
            Record_Esenzione dfdEsenzione = new Record_Esenzione();
            ConvertEsenzioneFromIntegraToDFD(esenzione, ref dfdEsenzione);
            return dfdEsenzione;
        }

        /// <summary>
        /// Converte un'esenzione da Integra ad FPF
        /// </summary>
        /// <param name="esenzione">Esenzione Integra</param>
        /// <param name="dfdEsenzione">Esenzione FPF</param>
        internal static void ConvertEsenzioneFromIntegraToDFD(Esenzione esenzione, ref Record_Esenzione dfdEsenzione)
        {
            // Rebuilds the SSN form that the reading side splits: exemption "ABC" with problem
            // "123" becomes "ABC.123".
            string codiceSSN = esenzione.GetCodiceEsenzione();
            if (!String.IsNullOrEmpty(esenzione.GetCodiceProblema()))
            {
                codiceSSN = codiceSSN + "." + esenzione.GetCodiceProblema();
            }

            Record_tab_esenzioni esenzioneReg = new Record_tab_esenzioni();
            // When the target record's rc is already "NF", the database-code lookup is skipped and
            // the lookup goes straight to the SSN code.
            if (dfdEsenzione.rc == "NF")
            {
                esenzioneReg.ReadBySSN(codiceSSN, ref Utils.oGB.MyDB, true);
            }
            else
            {
                if (dfdEsenzione.codice_banca_dati != "")
                {
                    esenzioneReg.ReadByCodiceBancaDati(dfdEsenzione.codice_banca_dati, dfdEsenzione.cim, ref Utils.oGB.MyDB);
                }
                // When the database-code lookup was skipped or found nothing, the SSN code is
                // tried instead.
                if (esenzioneReg.rc == "NF")
                {
                    esenzioneReg.ReadBySSN(codiceSSN, ref Utils.oGB.MyDB, true);
                }
            }

            // Defaults from the regional definition are applied before the assignments below, so
            // code, dates, blocking flag and number always win over values from the definition.
            dfdEsenzione.impostaParametriDaDefinizione(esenzioneReg);

            dfdEsenzione.codice_ssn = codiceSSN;
            // Dates pass through the sentinel conversion: null or outside 1800-01-01 to 2100-12-31
            // is stored as 1800-01-01.
            dfdEsenzione.scadenza = integraDateTimeToDfd(esenzione.Scadenza);
            dfdEsenzione.inizio_validita = integraDateTimeToDfd(esenzione.InizioValidita);

            dfdEsenzione.bloccata = false;
            // Regional-network origin is the only case marked as MEF-certified and blocked; any
            // other origin gives "N" and unblocked.
            if (esenzione.Provenienza == ProvenienzaEsenzione.ReteRegionale)
            {
                dfdEsenzione.certificata_MeF = "S";
                dfdEsenzione.bloccata = true;
            }
            else
            {
                dfdEsenzione.certificata_MeF = "N";
                dfdEsenzione.bloccata = false;
            }

            dfdEsenzione.numero = esenzione.NumeroAutorizzazione;
        }
        #endregion

        #region Scelta e Revoca
        /// <summary>
        /// Converte la scelta e revoca da FPF ad Integra
        /// </summary>
        /// <param name="assistitoDFD">Anagrafica FPF</param>
        internal static SceltaRevoca ConvertSceltaRevocaFromFpfToIntegra(Record_Assistito_Anagrafica assistitoDFD)
        {
            // Same mapping as the choice/revocation part of the patient conversion: the 1800-01-01
            // sentinel on either date becomes null.
            SceltaRevoca sceltaRevoca = new SceltaRevoca();
            sceltaRevoca.DataScelta = dfdDateTimeToIntegra(assistitoDFD.iscrizione_data);
            sceltaRevoca.DataRevoca = dfdDateTimeToIntegra(assistitoDFD.revoca_data);
            sceltaRevoca.MotivoRevoca = assistitoDFD.revoca_causa;
            return sceltaRevoca;
        }

        /// <summary>
        /// Converte la scelta e revoca da Integra ad FPF
        /// </summary>
        /// <param name="sceltaRevoca">Scelta e Revoca Integra</param>
        /// <param name="assistitoDFD">Anagrafica FPF</param>
        internal static void ConvertSceltaRevocaFromIntegraToFpf(SceltaRevoca sceltaRevoca, ref Record_Assistito_Anagrafica assistitoDFD)
        {
            // Missing or out-of-range dates are written as the 1800-01-01 sentinel, so reading
            // them back gives null again.
            assistitoDFD.iscrizione_data = integraDateTimeToDfd(sceltaRevoca.DataScelta);
            assistitoDFD.revoca_data = integraDateTimeToDfd(sceltaRevoca.DataRevoca);
            // A null reason is stored as an empty string, so the record field is never null.
            assistitoDFD.revoca_causa = sceltaRevoca.MotivoRevoca == null ? String.Empty : sceltaRevoca.MotivoRevoca;
        }
        #endregion

        #region Medico
        /// <summary>
        /// Converte un Medico da FPF ad Integra
        /// </summary>
        /// <param name="utente">Utente FPF</param>
        /// <returns>Medico Integra</returns>
        internal static Medico ConvertMedicoFromFpfToIntegra(Record_Utenti utente)
        {
            // A null user gives a null doctor rather than an exception.
            if (utente == null) return null;

            Medico medico = new Medico();
            if (!String.IsNullOrEmpty(utente.codice_fiscale))
            {
                // Each identifier is added under its own code system only when present: fiscal
                // code, record rowguid and regional number.
                medico.AddID(utente.codice_fiscale, CodeSystemName.MEFCF);
            }

            if (!String.IsNullOrEmpty(utente.rowguid.ToString()))
            {
                medico.AddID(utente.rowguid.ToString(), CodeSystemName.CODICEINTERNOAPPLICATIVOCC);
            }

            if (!String.IsNullOrEmpty(utente.codice_regionale))
            {
                medico.AddID(utente.codice_regionale, CodeSystemName.NUMEROREGIONALEMEDICO);
            }

            medico.Nome = utente.nome;
            medico.Cognome = utente.cognome;
            // The ASL always comes from the holder, not from the user record, so every converted
            // doctor shares the holder's ASL.
            medico.CodiceASL = Utils.oGB.obj_Titolare.Codice_ASL;

            // Flags are true only for exactly "S"; any other value, null included, gives false.
            medico.Sostituto = utente.sostituto == "S";
            medico.IsCollaboratore = utente.segretaria == "S";

            // A substitute gets the holder as titular doctor and also takes the holder's practice
            // comune and address, since the user record carries none.
            if (medico.Sostituto)
            {
                Medico medicoTitolare = LeggiDatiMedicoTitolare();
                medico.MedicoTitolare = medicoTitolare;
                medico.ComuneStudio = medicoTitolare.ComuneStudio;
                medico.IndirizzoStudio = medicoTitolare.IndirizzoStudio;
            }

            return medico;
        }

        /// <summary>
        /// Converte un Medico da Integra ad FPF
        /// </summary>
        /// <param name="medico">Medico Integra</param>
        /// <returns>Utente FPF</returns>
        internal static Record_Utenti ConvertMedicoFromIntegraToDFD(Medico medico)
        {
            // The Integra doctor must carry an internal ID that parses as a Guid; a missing or
            // malformed ID raises DALException with PAZIENTE_ID_NON_VALIDO before any database
            // access.
            Guid rowguid = Guid.Empty;
            if (medico.IDs == null || medico.IDs.GetIDbyCodeSystem(CodeSystemName.CODICEINTERNOAPPLICATIVOCC) == null || !TryParseGuid(medico.IDs.GetIDbyCodeSystem(CodeSystemName.CODICEINTERNOAPPLICATIVOCC).Code, out rowguid))
            {
                throw new DALException(DALException.ExceptionCode.PAZIENTE_ID_NON_VALIDO);
            }

            Record_Utenti utente = new Record_Utenti();
            // Loads the existing user row first, so columns not set below keep their stored values
            // and only name, fiscal code and the two flags are replaced.
            utente.ReadByGuid(rowguid, ref Utils.oGB.MyDB);

            utente.codice_fiscale = (medico.CodiceFiscale != null ? medico.CodiceFiscale : String.Empty);
            utente.cognome = (medico.Cognome != null ? medico.Cognome : String.Empty);
            utente.nome = (medico.Nome != null ? medico.Nome : String.Empty);

            // Booleans are written back as "S"/"N", matching the test used by the reverse
            // conversion.
            utente.segretaria = medico.IsCollaboratore ? "S" : "N";
            utente.sostituto = medico.Sostituto ? "S" : "N";

            return utente;
        }
        #endregion

        #region Utility
        /// <summary>
        /// Ritorna il tipo di Assitito Integra in base al tipo di ricetta dell'assistito PFP
        /// </summary>
        /// <param name="paziente">Paziente Pfp</param>
        private static TipoAssistito GetTipoAssistito(Record_Assistito_Anagrafica paziente)
        {
            // A null or empty code gives the enum's default value, which is not the same as the
            // ALTRO returned for unknown codes.
            if (String.IsNullOrEmpty(paziente.tipo_ricetta))
                return default(TipoAssistito);

            switch (paziente.tipo_ricetta)
            {
                // Two codes map to ASSISTITO; the reverse mapping keeps "ND" only when the record
                // already holds it, so a round trip does not lose the distinction.
                case "NA":
                case "ND":
                    return TipoAssistito.ASSISTITO;
                case "UE":
                    return TipoAssistito.UE200;
                case "EE":
                    return TipoAssistito.EUROPEO;
                case "NE":
                    return TipoAssistito.EXTRAEUROPEO;
                case "NX":
                    return TipoAssistito.EXTRAEUROPEONOAIRE;
                case "ST":
                    return TipoAssistito.STP;
                // Any other non-empty code, for example "XX", becomes ALTRO, which the reverse
                // mapping leaves unchanged.
                default:
                    return TipoAssistito.ALTRO;
            }
        }
        /// <summary>
        /// Imposta il tipo di ricetta dell'anagrafica FPF in base al tipo di assistito Integra
        /// </summary>
        /// <param name="tipoAssitito">Tipo di assistito</param>
        /// <param name="assistitoDFD">Anagrafica FPF</param>
        private static void GetAssicuratoEstero(TipoAssistito tipoAssitito, ref Record_Assistito_Anagrafica assistitoDFD)
        {
            switch (tipoAssitito)
            {
                case TipoAssistito.ASSISTITO:
                    // An existing "ND" is kept; any other current value, empty included, becomes
                    // "NA".
                    if (assistitoDFD.tipo_ricetta != "ND")
                        assistitoDFD.tipo_ricetta = "NA";
                    break;
                case TipoAssistito.UE200:
                    assistitoDFD.tipo_ricetta = "UE";
                    break;
                case TipoAssistito.EUROPEO:
                    assistitoDFD.tipo_ricetta = "EE";
                    break;
                case TipoAssistito.EXTRAEUROPEO:
                    assistitoDFD.tipo_ricetta = "NE";
                    break;
                case TipoAssistito.EXTRAEUROPEONOAIRE:
                    assistitoDFD.tipo_ricetta = "NX";
                    break;
                case TipoAssistito.STP:
                    assistitoDFD.tipo_ricetta = "ST";
                    break;
                // ALTRO, the default value and any other type leave tipo_ricetta as the record
                // already had it, so an unknown code read from the record survives a round trip.
                default:
                    break;
            }
        }

        /// <summary>
        /// Metodo di utilità per il parsing di un guid a stringa. Ritorna true se il parsing va a buon fine.
        /// </summary>
        /// <param name="s">stringa del guid</param>
        /// <param name="guid">guid di output</param>
        public static bool TryParseGuid(this string s, out Guid guid)
        {
            // The Guid constructor throws on null and on badly formed input; both are caught and
            // reported as false with Guid.Empty.
            try
            {
                guid = new Guid(s);
                return true;
            }
            catch
            {
                guid = Guid.Empty;
                return false;
            }
        }

        /// <summary>
        /// Estrae il rowguid del paziente
        /// </summary>
        /// <param name="codePaziente">guid in formato stringa</param>
        /// <param name="rowguid">guid del paziente</param>
        public static bool getExternalRowguidPaziente(string codePaziente, out Guid rowguid)
        {
            // A null, empty or unparseable code throws instead of returning false; false is kept
            // for a well-formed Guid with no matching patient.
            Guid oid = Guid.Empty;
            if (String.IsNullOrEmpty(codePaziente) || !TryParseGuid(codePaziente, out oid))
            {
                throw new DALException(DALException.ExceptionCode.PAZIENTE_ID_NON_VALIDO);
            }

            Record_Assistito_Anagrafica anagraficaAss = new Record_Assistito_Anagrafica();
            // The patient is read by the parsed Guid, and rowguid is set from the loaded record
            // only when rc is "OK".
            anagraficaAss.ReadByGuid(oid, ref Utils.oGB.MyDB);
            if (anagraficaAss.rc == "OK")
            {
                rowguid = anagraficaAss.rowguid;
                return true;
            }

            rowguid = Guid.Empty;
            return false;
        }

        /// <summary>
        /// Converte da DateTime di Integra a quello di FPF
        /// </summary>
        /// <param name="data">Data DateTime Integra</param>
        /// <returns>Data DateTime FPF</returns>
        internal static DateTime integraDateTimeToDfd(DateTime? data)
        {
            // Null and anything before 1800-01-01 or after 2100-12-31 collapse to the 1800-01-01
            // sentinel: 2150-06-01 is stored as 1800-01-01 and reads back as null.
            if (!data.HasValue || data < new DateTime(1800, 1, 1) || data > new DateTime(2100, 12, 31))
            {
                return new DateTime(1800, 1, 1);
            }

            return data.Value;
        }

        /// <summary>
        /// Converte da DateTime di FPF a quello di Integra
        /// </summary>
        /// <param name="data">Data DateTime FPF</param>
        /// <returns>Data DateTime Integra</returns>
        internal static DateTime? dfdDateTimeToIntegra(DateTime data)
        {
            // Only an exact match with midnight of 1800-01-01 is treated as absent; the same day
            // with a time part is returned unchanged.
            if (data == new DateTime(1800, 1, 1))
            {
                return null;
            }
            return data;
        }

        /// <summary>
        /// Legge i dati del medico titolare e li inserisce nell'apposita struttura
        /// </summary>
        /// <returns>Medico Integra</returns>
        internal static Medico LeggiDatiMedicoTitolare()
        {
            // Built entirely from the holder data in Utils.oGB.obj_Titolare, never from a user
            // record, and marked neither collaborator nor substitute.
            Medico medico = new Medico();
            medico.IsCollaboratore = false;
            medico.Sostituto = false;

            medico.AddID(Utils.oGB.obj_Titolare.Codice_Fiscale_Titolare, CodeSystemName.MEFCF);
            medico.Cognome = Utils.oGB.obj_Titolare.Cognome;
            medico.Nome = Utils.oGB.obj_Titolare.Nome;
            medico.AddID(Utils.oGB.obj_Titolare.Codice_Regionale, CodeSystemName.NUMEROREGIONALEMEDICO);
            medico.CodiceASL = Utils.oGB.obj_Titolare.Codice_ASL;

            Record_tab_comuni tabComune = new Record_tab_comuni();
            // The comune table is searched by comune name and province to obtain the ISTAT code;
            // the holder's own name is kept as the ID's display name.
            tabComune.search(ref Utils.oGB.MyDB, "", "", Utils.oGB.obj_Titolare.Residenza_Comune, Utils.oGB.obj_Titolare.Residenza_Provincia, "", false);
            medico.ComuneResidenza.CAP = Utils.oGB.obj_Titolare.Residenza_CAP;
            medico.ComuneResidenza.Provincia = Utils.oGB.obj_Titolare.Residenza_Provincia;
            medico.ComuneResidenza.IDs.Add(new ID(tabComune.istat, CodeSystemName.ISTATCOMUNI, Utils.oGB.obj_Titolare.Residenza_Comune));

            medico.IndirizzoResidenza = Utils.oGB.obj_Titolare.Residenza_Indirizzo;

            tabComune = new Record_tab_comuni();
            // Same lookup for the practice comune, using a new search object so no result from the
            // residence search carries over.
            tabComune.search(ref Utils.oGB.MyDB, "", "", Utils.oGB.obj_Titolare.Studio_Comune, Utils.oGB.obj_Titolare.Studio_Provincia, "", false);
            medico.ComuneStudio.CAP = Utils.oGB.obj_Titolare.Studio_CAP;
            medico.ComuneStudio.Provincia = Utils.oGB.obj_Titolare.Studio_Provincia;
            medico.ComuneStudio.IDs.Add(new ID(tabComune.istat, CodeSystemName.ISTATCOMUNI, Utils.oGB.obj_Titolare.Studio_Comune));

            medico.IndirizzoStudio = Utils.oGB.obj_Titolare.Studio_Indirizzo;


            // Each holder contact is added only when non-empty; the practice phone is filed as an
            // office phone.
            if (!String.IsNullOrEmpty(Utils.oGB.obj_Titolare.Residenza_Telefono))
            {
                medico.Recapiti.Add(new Recapito(Utils.oGB.obj_Titolare.Residenza_Telefono, RecapitoTypeName.TELEFONORESIDENZA));
            }
            if (!String.IsNullOrEmpty(Utils.oGB.obj_Titolare.Studio_Telefono))
            {
                medico.Recapiti.Add(new Recapito(Utils.oGB.obj_Titolare.Studio_Telefono, RecapitoTypeName.TELEFONOUFFICIO));
            }
            if (!String.IsNullOrEmpty(Utils.oGB.obj_Titolare.cellulare_titolare))
            {
                medico.Recapiti.Add(new Recapito(Utils.oGB.obj_Titolare.cellulare_titolare, RecapitoTypeName.TELEFONOCELLULARE));
            }
            if (!String.IsNullOrEmpty(Utils.oGB.obj_Titolare.email_titolare))
            {
                medico.Recapiti.Add(new Recapito(Utils.oGB.obj_Titolare.email_titolare, RecapitoTypeName.EMAIL));
            }
            // Ensures Slots is never null on the returned doctor, as the patient conversion does
            // for patients.
            if (medico.Slots == null)
            {
                medico.Slots = new Model.Liste.SlotCollection();
            }

            return medico;
        }

        /// <summary>
        /// Data una Capacità Motoria codificata nel sistema LOINC, espone la codifica testuale corrispondente
        /// </summary>
        /// <param name="loinc">Codice LOINC della capacità motoria</param>
        /// <returns>Coppia codice LOINC e descrizione</returns>
        internal static KeyValuePair<string, string>? DecodificaCapacitaMotoria(string loinc)
        {
            // Never returns null: known codes get a description and any other code, null included,
            // gets an empty description.
            try
            {
                string description = "";
                switch (loinc)
                {
                    // Four LOINC answer codes are recognised, each mapped to a fixed Italian
                    // label.
                    case "LA21285-4":
                        
                        description = "Autonomo";
                        break;
                    case "LA21286-5":

                        description = "Assistito";
                        break;
                    case "LA6743-4":

                        description = "Su sedia a rotelle";
                        break;
                    case "LA4270-0":

                        description = "Allettato";
                        break;
                    default:
                        break;
                }
                return new KeyValuePair<string, string>(loinc, description); 
            }
            catch(Exception ex)
            {
                // Any failure is logged and rethrown as a DALException with GENERIC_ERROR and the
                // method name, keeping the original exception.
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new valvivex.Integra.DAL.Exceptions.DALException(ex, valvivex.Integra.DAL.Exceptions.DALException.ExceptionCode.GENERIC_ERROR, "DecodificaCapacitaMotoria");
            }
        }
        #endregion
    }
}
