/*
 * Builds the Narrativa of an AnamnesiFamiliare from two sources. The first is the
 * anamnesi_fisiologica text of the Record_Anamnesi read by the patient's guid. The second is the
 * problema text of each fpf_rischi row whose codice_icd contains one of four codes, found through
 * the external rowguid that Helper resolves. Narrativa is set only when some text was gathered;
 * otherwise the caller's value stays as it was.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using valvivex.Integra.Exceptions;
using valvivex.Integra.DAL;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Model.AttiClinici.PatientSummary;
using DFDDB_core;

namespace valvivex.Integra.DAL.DFD.DALC {
  public class AnamnesiDALC : DALCBase {
    public AnamnesiDALC() : base() { }

    public void GetNarrativa(ref AnamnesiFamiliare anamnesi, string codePaziente) {
      Guid codeGuidPaziente = Guid.Empty;
      if (string.IsNullOrEmpty(codePaziente) || !codePaziente.TryParseGuid(out codeGuidPaziente))
      {
        throw new DALException(DALException.ExceptionCode.INTDALC_00001);
      }
      IDataReader iData = null;
      try {

        StringBuilder stCommento = new StringBuilder();
        Record_Anamnesi r = new Record_Anamnesi();
        r.ReadByGuid(codeGuidPaziente, ref Utils.oGB.MyDB);
        if (r.rc == "OK")
        {
            stCommento.AppendLine(r.anamnesi_fisiologica);
        }

        Guid id_paziente_esterno;
        Helper.getExternalRowguidPaziente(codePaziente, out id_paziente_esterno);
        DataTable dt = new DataTable();
        // Risks are selected by codice equal to the external rowguid, not by the guid passed in.
        if (Utils.oGB.MyDB.GetDataTable(ref dt, string.Format("SELECT rowGuid FROM fpf_rischi WHERE codice = '{0}'", id_paziente_esterno)) == "OK")
        {
            if (dt.Rows.Count>0)
            {
                List<string> liProblemi = new List<string>() { "V16", "V17", "V18", "V19" };
                foreach(DataRow riga in dt.Rows)
                {
                    Record_Rischi rischio = new Record_Rischi();
                    rischio.ReadByGuid(riga.Field<Guid>("rowGuid"), ref Utils.oGB.MyDB);
                    // Contains is a substring test, so a code such as "V17.4" or "XV16" also
                    // matches.
                    if (rischio.rc == "OK" && liProblemi.Where(w=> rischio.codice_icd.Contains(w)).Any())
                    {
                        // AppendLine adds a line break even for empty text, so after a successful
                        // Record_Anamnesi read the builder is never empty. The result reads text,
                        // newline, comma, newline, problem, newline.
                        if (stCommento.Length > 0)
                        {
                            stCommento.AppendLine(",");
                        }
                        stCommento.AppendLine(rischio.problema);
                    }
                }
            }
        }
  

        if (stCommento.Length > 0) {
          anamnesi.Narrativa = stCommento.ToString();
        }

      } catch (Exception ex) {
        DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
        throw new DALException(ex, DALException.ExceptionCode.INTDALC_00044, new string[] { });
      } finally {
        if (iData != null && !iData.IsClosed)
        {
          iData.Close();
        }
      }
    }

  }
}
