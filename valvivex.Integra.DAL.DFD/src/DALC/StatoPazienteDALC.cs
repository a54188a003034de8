/*
 * Reads the motor-capacity code from the fpf_anamnesi row whose rowguid matches the given patient
 * guid. It decodes the code with Helper.DecodificaCapacitaMotoria into a key/description pair and
 * stores it on the caller's StatoPaziente. Database or decoding failures are logged and wrapped as
 * INDFD_14079.
 */
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.AttiClinici.PatientSummary;
using DFDDB_core;
using System;
using System.Data;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Classe che gestisce le informazioni relative allo Stato del Paziente
    /// </summary>
    internal class StatoPazienteDALC : DALCBase
    {

        /// <summary>
        /// Metodo che serve per leggere le informazioni sulla capacità motoria 
        /// </summary>
        /// <param name="statoPaziente"></param>
        /// <param name="codePaziente"></param>
        internal void GetCapacitaMotoria(ref StatoPaziente statoPaziente, String codePaziente)
        {
            Guid extGuidPaziente = Guid.Empty;
            // The patient code must itself parse as a guid. No lookup of an external row guid is
            // done here.
            if (String.IsNullOrEmpty(codePaziente) || !Helper.TryParseGuid(codePaziente, out extGuidPaziente))
            {
                throw new DALException(DALException.ExceptionCode.INVALID_INPUT_PARAM);
            }

            System.Data.IDataReader reader = null;
            try
            {
                var output = new System.Data.DataTable();

                // An empty result or a non-OK query leaves statoPaziente unchanged.
                if ((Utils.oGB.MyDB.GetDataTable(ref output, string.Format("SELECT capacita_motoria_codice FROM fpf_anamnesi WHERE rowguid = '{0}'", extGuidPaziente)) == "OK") && output.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in output.Rows)
                    {
                        // When several rows match, each qualifying row assigns in turn, so the
                        // last row with a non-empty decoded key wins. A null or empty-key decoding
                        // is skipped and does not clear an earlier value.
                        var capacitaMotoriaKeyValue = Helper.DecodificaCapacitaMotoria(dr.Field<String>("capacita_motoria_codice"));

                        if (capacitaMotoriaKeyValue != null)
                        {
                            if (!String.IsNullOrEmpty(capacitaMotoriaKeyValue.Value.Key))
                            {
                                statoPaziente.CapacitaMotoria = new CapacitaMotoria(capacitaMotoriaKeyValue.Value.Key, capacitaMotoriaKeyValue.Value.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                DalIntegraLogger.Current.Error(exc.Message, exc);
                throw new DALException(exc, DALException.ExceptionCode.INDFD_14079);
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }
        }
    }
}
