/*
 * Reads the reporting date stored on an immunisation record found by its row guid, and returns
 * null whenever no usable date can be obtained.
 */
using valvivex.Integra.Model.AttiClinici.Vaccinazioni;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Soggetti;
using System;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Classe che espone i metodi per gestire le vaccinazioni dell'Integra
    /// </summary>
    public class VaccinazioniDALC : DALCBase
    {
        #region metodi V5

        /// <summary>
        /// Metodo che ritorna la data di rendicontazione del ppip cristallizzata
        /// </summary>
        /// <param name="idRowGuid">Id Vaccinazione</param>
        /// <returns></returns>
        internal DateTime? GetDataRendicontazioneByIdRowGuid(String idRowGuid)
        {
            DateTime? result = null;

            try
            {
                Guid extGuid = Guid.Empty;

                // An invalid guid is raised inside the try block, so it is only logged and the
                // method returns null.
                if (String.IsNullOrEmpty(idRowGuid) || !Helper.TryParseGuid(idRowGuid, out extGuid))
                {
                    throw new Exception("CodiceInternoApplicativo errato");
                }

                DFDDB_core.Record_Immunizzazione prestazione = new DFDDB_core.Record_Immunizzazione();

                prestazione.ReadByGuid(extGuid, ref DFD.Utils.oGB.MyDB);

                // The date is returned only when the read succeeds and the stored value differs
                // from the fixed date in the comparison. That fixed value counts as no date.
                if (prestazione.rc == "OK" && prestazione.data_rendicontazione != new DateTime(1800, 1, 1))
                {
                    result = prestazione.data_rendicontazione;
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and not rethrown, so callers cannot tell a failure from a
                // record without a date.
                DalIntegraLogger.Current.Error(exc.Message.ToString(), exc);
            }

            return result;
        }

        #endregion
    }
}
