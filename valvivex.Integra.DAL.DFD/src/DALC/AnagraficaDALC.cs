/*
 * Reads and writes patient demographics through DFDDB_core record objects, all working on the
 * shared database handle Utils.oGB.MyDB. Most methods first check their arguments and throw
 * DALException INTDALC_00001 when one is missing. They then run the record call and read its rc
 * string, treating "OK" as success. Failures are logged through DalIntegraLogger and rethrown,
 * usually wrapped in a DALException with a code specific to the method. TryGetPaziente chains the
 * lookups: first a code from the Slots or IDs, then the codice fiscale, then surname, name and
 * birth date, each through TryGetCodePaziente followed by GetPaziente.
 */
using System;
using System.Collections.Generic;
using System.Data;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Exceptions;
using valvivex.Integra.DAL.DFD.Exceptions;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;
using DFDDB_core;

namespace valvivex.Integra.DAL.DFD.DALC {
  internal partial class AnagraficaDALC: DALCBase {
    /// <summary>
    /// Returns the nome field of the tab_comuni record that r.search finds for the code. A null or
    /// empty code is refused before any lookup.
    /// </summary>
    internal string DecodificaDaCodiceISTAT(string code) {
      if (string.IsNullOrEmpty(code)) {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }

      try {
        // A 3-character code gets the "999" prefix, so "123" is searched as "999123". Codes of any
        // other length are searched unchanged.
        if (code.Length == 3)
        {
            code = "999" + code;
        }
        Record_tab_comuni r = new Record_tab_comuni();

        r.search(ref Utils.oGB.MyDB, code);
        return r.nome;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        // Because code was reassigned above, the message carries the prefixed value, e.g. "999123"
        // rather than "123".
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00016, new string[] { code });
      }
    }


    /// <summary>
    /// Searches by codice fiscale alone, leaving the other four search arguments empty. Returns
    /// true only when rc is "OK"; any other rc gives false rather than an error.
    /// </summary>
    internal bool ExistsAnagraficaPaziente(string codiceFiscalePaziente) {
      if (string.IsNullOrEmpty(codiceFiscalePaziente)) {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }

      try {
        Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica();
        r.Search(codiceFiscalePaziente, string.Empty, string.Empty, string.Empty, string.Empty, ref Utils.oGB.MyDB);
        if (r.rc == "OK") { return true; }
        return false;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00017, new string[] { codiceFiscalePaziente });
      }
    }

    /// <summary>
    /// Searches by surname, name and birth date with the codice fiscale argument empty.
    /// DateTime.MinValue counts as a missing date and is refused.
    /// </summary>
    internal bool ExistsAnagraficaPaziente(string cognome, string nome, DateTime dataNascita) {
      if (string.IsNullOrEmpty(cognome) || string.IsNullOrEmpty(nome) || dataNascita == DateTime.MinValue) {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }

      try {
        Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica();
        // The date is passed as day/month/year text, so 5 March 1980 becomes "05/03/1980". In a
        // .NET custom format the "/" is the current culture's date separator.
        r.Search(string.Empty, cognome, nome, dataNascita.ToString("dd/MM/yyyy"), string.Empty, ref Utils.oGB.MyDB);
        if (r.rc == "OK") { return true; }
        return false;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00017, new string[] { string.Format("{0} {1} nato il {2}", cognome, nome, dataNascita) });
      }
    }

    /// <summary>
    /// A code that fails TryParseGuid is refused up front. Otherwise the row read by that guid is
    /// converted when rc is "OK", and any other rc returns null, so a missing patient is not an
    /// error.
    /// </summary>
    internal Paziente GetPaziente(string codePaziente) {
      Guid codeGuidPaziente = Guid.Empty;
      if (string.IsNullOrEmpty(codePaziente) || !codePaziente.TryParseGuid(out codeGuidPaziente)) {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }

      try {
        Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica();
        r.ReadByGuid(codeGuidPaziente, ref Utils.oGB.MyDB);

        return r.rc == "OK" ? r.ConvertPazienteFromFpfToIntegra() : null;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00018, new string[] { codePaziente });
      }
    }

    /// <summary>
    /// Lists every rowguid in fpf_pazienti and reads each row in turn, one ReadByGuid per patient.
    /// If GetDataTable does not return "OK", the empty collection is returned rather than an error.
    /// </summary>
    internal PazientiCollection GetPazienti(Medico medico) {
      if (medico == null || string.IsNullOrEmpty(medico.CodiceFiscale)) {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }

      try {
        DataTable dt = new DataTable();
        PazientiCollection pc = new PazientiCollection();
        if (Utils.oGB.MyDB.GetDataTable(ref dt, "select rowguid from fpf_pazienti") == "OK")
        {
            foreach (DataRow r in dt.Rows) {
                Record_Assistito_Anagrafica ap = new Record_Assistito_Anagrafica();
                ap.ReadByGuid(r.Field<Guid>("rowguid"), ref Utils.oGB.MyDB);
                pc.Add(ap.ConvertPazienteFromFpfToIntegra());
            }
        }

        return pc;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00019, new string[] { });
      }
    }

    /// <summary>
    /// Only the rc after the read and the delete decides the outcome: "OK" or "NF" returns
    /// normally, and any other value is thrown and wrapped as INTDALC_00014. When the read does not
    /// give "OK", Delete is not called.
    /// </summary>
    internal void RemoveAnagraficaPaziente(string codePaziente) {
      Guid codeGuidPaziente = Guid.Empty;
      if (string.IsNullOrEmpty(codePaziente) || !codePaziente.TryParseGuid(out codeGuidPaziente)) {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }

      try {
        Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica();
        r.ReadByGuid(codeGuidPaziente, ref Utils.oGB.MyDB);
        if (r.rc == "OK") {
          r.Delete(ref Utils.oGB.MyDB, "AUT");
        }
        if (r.rc != "OK" & r.rc != "NF") {
          throw new Exception(r.rc);
        }
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00014, new string[] { codePaziente });
      }
    }

    /// <summary>
    /// Converts the model to a new record, inserts it and returns the record's id_assistito once
    /// the insert reports "OK".
    /// </summary>
    internal Guid SaveAnagraficaPaziente(Paziente p) {
      try {
        Record_Assistito_Anagrafica r = p.ConvertPazienteFromIntegraToFpf();
        r.Insert(ref Utils.oGB.MyDB, true, false);
        if (r.rc != "OK") {
          throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02020, new string[] { p.Cognome, p.Nome, p.CodiceFiscale, r.rc });
        }
        return r.id_assistito;
      } catch (IntegraException ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw;
      } 
      catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00012, new string[] { p.Cognome, p.Nome, p.CodiceFiscale });
      }
    }

    /// <summary>
    /// Has no argument checks. codePaziente is cleared first so it is assigned on every return, and
    /// it holds the id_assistito as text only when rc is "OK".
    /// </summary>
    internal bool TryGetCodePaziente(string cognome, string nome, DateTime dataNascita, out string codePaziente) {
      try {
        codePaziente = string.Empty;
        Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica();
        r.Search(string.Empty, cognome, nome, dataNascita.ToString("dd/MM/yyyy"), string.Empty, ref Utils.oGB.MyDB);
        if (r.rc == "OK") {
          codePaziente = r.id_assistito.ToString();
          return true;
        }
        return false;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00013, new string[] { cognome + " " + nome + " " + dataNascita.ToString("dd/MM/yyyy") });
      }
    }

    /// <summary>
    /// Same as the overload above but searches by codice fiscale alone. TryGetPaziente feeds the
    /// guid text it returns straight into GetPaziente.
    /// </summary>
    internal bool TryGetCodePaziente(string codiceFiscalePaziente, out string codePaziente) {
      try {
        codePaziente = string.Empty;
        Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica();
        r.Search(codiceFiscalePaziente, string.Empty, string.Empty, string.Empty, string.Empty, ref Utils.oGB.MyDB);
        if (r.rc == "OK") {
          codePaziente = r.id_assistito.ToString();
          return true;
        }
        return false;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00013, new string[] { codiceFiscalePaziente });
      }
    }

    /// <summary>
    /// Requires an ID under CODICEINTERNOAPPLICATIVOCC whose Code parses as a guid; that guid
    /// selects the stored row to overwrite.
    /// </summary>
    internal void UpdateAnagraficaPaziente(Paziente paziente) {
      Guid codeGuidPaziente;
      if (paziente.IDs.GetIDbyCodeSystem(CodeSystemName.CODICEINTERNOAPPLICATIVOCC) == null || !paziente.IDs.GetIDbyCodeSystem(CodeSystemName.CODICEINTERNOAPPLICATIVOCC).Code.TryParseGuid(out codeGuidPaziente)) {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }

      try {
        Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica();
        r.ReadByGuid(codeGuidPaziente, ref Utils.oGB.MyDB);
        if (r.rc == "OK") {
          // The model's fields are copied onto the record just read, so Update writes back to that
          // same row.
          paziente.ConvertPazienteFromIntegraToFpf(ref r);
          r.Update(ref Utils.oGB.MyDB, true);
        }

        // This one check covers both a failed read, which skips the update, and a failed update.
        // Either rc is reported in INTDFDDAL_02030, and that exception passes unwrapped through
        // the IntegraException handler.
        if (r.rc != "OK")
        {
           throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02030, new string[] { paziente.Cognome, paziente.Nome, paziente.CodiceFiscale, r.rc });
        }        
      } catch (IntegraException ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00015, new string[] { paziente.Cognome, paziente.Nome, paziente.CodiceFiscale });
      }
    }

    /// <summary>
    /// When any lookup succeeds, the caller's paziente is replaced with the stored one and true is
    /// returned. With no match the argument is left untouched and false is returned.
    /// </summary>
    internal bool TryGetPaziente(ref Paziente paziente) {
      Paziente lPaziente = null;
      if (paziente.Slots != null) {
        if (paziente.Slots.Exists(s => s.Chiave == "LifePatientUID")) {
          lPaziente = GetPazienteByLifeCode(paziente.Slots.Find(s => s.Chiave == "LifePatientUID").Valore);
        }
      }
      // When an ID under LIFEPATIENTUID has a non-empty code, it is looked up after the slot and
      // its result overwrites the slot's, even when that result is null.
      if (paziente.IDs.GetIDbyCodeSystem(CodeSystemName.LIFEPATIENTUID) != null && !string.IsNullOrEmpty(paziente.IDs.GetIDbyCodeSystem(CodeSystemName.LIFEPATIENTUID).Code)) {
        lPaziente = GetPazienteByLifeCode(paziente.IDs.GetIDbyCodeSystem(CodeSystemName.LIFEPATIENTUID).Code);
      }
      string codePaziente = null;
      // The codice fiscale and name steps run only while nothing has been found, each resolving a
      // guid text with TryGetCodePaziente and then loading it with GetPaziente.
      if (lPaziente == null && paziente.IDs.GetIDbyCodeSystem(CodeSystemName.MEFCF) != null && !string.IsNullOrEmpty(paziente.IDs.GetIDbyCodeSystem(CodeSystemName.MEFCF).Code) && TryGetCodePaziente(paziente.IDs.GetIDbyCodeSystem(CodeSystemName.MEFCF).Code, out codePaziente)) {
        lPaziente = GetPaziente(codePaziente);
      }
      // The birth date is not checked here, so a default DateTime is searched as "01/01/0001".
      if (lPaziente == null && !string.IsNullOrEmpty(paziente.Cognome) && !string.IsNullOrEmpty(paziente.Nome) && TryGetCodePaziente(paziente.Cognome, paziente.Nome, paziente.DataNascita, out codePaziente)) {
        lPaziente = GetPaziente(codePaziente);
      }
      if (lPaziente != null) {
        paziente = lPaziente;
      }
      return lPaziente != null;
    }

    /// <summary>
    /// Walks every fpf_pazienti rowguid the same way GetPazienti does, but collects each record's
    /// codice_fiscale instead of a converted patient. An unsuccessful GetDataTable yields an empty
    /// list.
    /// </summary>
    internal List<string> GetCodiceFiscalePazienti(Medico medico) {
      if (medico == null || string.IsNullOrEmpty(medico.CodiceFiscale)) {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }

      try {
        DataTable dt = new DataTable();
        List<string> cfList = new List<string>();
        if (Utils.oGB.MyDB.GetDataTable(ref dt, "select rowguid from fpf_pazienti") == "OK")
        {
            foreach (DataRow r in dt.Rows) {
                Record_Assistito_Anagrafica ap = new Record_Assistito_Anagrafica();
                ap.ReadByGuid(r.Field<Guid>("rowguid"), ref Utils.oGB.MyDB);
                cfList.Add(ap.codice_fiscale);
            }
        }

        return cfList;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00019, new string[] { });
      }
    }

    /// <summary>
    /// Returns null when GetPaziente finds no patient. GetPaziente's own DALException, such as
    /// INTDALC_00001 for a bad code, is wrapped again as INTDALC_00046.
    /// </summary>
    internal RecapitiCollection GetRecapitiPaziente(string codePaziente) {
      try {
        return GetPaziente(codePaziente)?.Recapiti;
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message, ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00046, new string[] { codePaziente });
      }
    }

    /// <summary>
    /// The argument check sits inside the try, so a bad code surfaces as INTDALC_00001 wrapped in
    /// INTDALC_00047.
    /// </summary>
    internal void SaveRecapitiPaziente(string codePaziente, RecapitiCollection recapiti) {
      try {
        Guid codeGuidPaziente = Guid.Empty;
        if (string.IsNullOrEmpty(codePaziente) || !codePaziente.TryParseGuid(out codeGuidPaziente)) {
          throw new DALException(DALException.ExceptionCode.INTDALC_00001);
        }

        Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica();
        r.ReadByGuid(codeGuidPaziente, ref Utils.oGB.MyDB);
        if (r.rc == "OK")
        {
           // The stored row is converted to the model and only Recapiti is replaced. The result is
           // then copied back onto the same record, so the other fields are written from the
           // values just read.
           var paziente = r.ConvertPazienteFromFpfToIntegra();
           paziente.Recapiti = recapiti;
           paziente.ConvertPazienteFromIntegraToFpf(ref r);
           r.Update(ref Utils.oGB.MyDB, true);
        }
        // Covers both a read that did not return "OK" and a failed update, throwing the rc text,
        // which the handler then wraps.
        if (r.rc != "OK") {
          throw new Exception(r.rc);
        }
      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message, ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00047, new string[] { codePaziente });
      }
    }


  }
}
