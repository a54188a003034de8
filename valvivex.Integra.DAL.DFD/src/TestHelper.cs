/*
 * Test-support helpers that parse CDA XML and that create, update, delete or read patient and
 * lab-result rows. All database work goes through the shared handle Utils.oGB.MyDB, so that handle
 * must be opened beforehand, for example with Utils.ConnectCurrentDb.
 */
using valvivex.Integra.DAL.DFD.Exceptions;
using DFDDB_core;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;

namespace valvivex.Integra.DAL.DFD
{
    public class TestHelper
    {
        public static XDocument ReadCDAstringXml(string xml)
        {
            return XDocument.Parse(xml);
        }

        /// <summary>
        /// Inserts or updates a patient given as a serialized string. It deserializes the string,
        /// looks the patient up by id_assistito, then inserts when the lookup sets rc to "NF" and
        /// updates otherwise. It returns true only when the final write leaves rc equal to "OK".
        /// </summary>
        public static bool SetupPaziente(string paziente)
        {
            Record_Assistito_Anagrafica pRecord = new Record_Assistito_Anagrafica();

            pRecord = (Record_Assistito_Anagrafica)pRecord.LoadFromMemoryString(paziente, typeof(Record_Assistito_Anagrafica));

            pRecord.ReadByGuid(pRecord.id_assistito, ref Utils.oGB.MyDB);

            if (pRecord.rc == "NF")
            {
                // The string is deserialized again before writing, so the record written carries
                // the input values rather than whatever ReadByGuid loaded into pRecord.
                pRecord = (Record_Assistito_Anagrafica)pRecord.LoadFromMemoryString(paziente, typeof(Record_Assistito_Anagrafica));
                pRecord.Insert(ref Utils.oGB.MyDB);
            }
            else
            {
                // Same re-deserialization as the insert branch, for the same reason.
                pRecord = (Record_Assistito_Anagrafica)pRecord.LoadFromMemoryString(paziente, typeof(Record_Assistito_Anagrafica));
                pRecord.Update(ref Utils.oGB.MyDB);
            }

            return pRecord.rc == "OK";
        }

        /// <summary>
        /// Deserializes the patient string and deletes that patient through EliminaPaziente; true
        /// means the call returned "OK".
        /// </summary>
        public static bool DeletePaziente(string paziente)
        {
            return Record_Assistito_Anagrafica.EliminaPaziente((Record_Assistito_Anagrafica)new Record_Assistito_Anagrafica()
                .LoadFromMemoryString(paziente, typeof(Record_Assistito_Anagrafica)),
                ref Utils.oGB.MyDB) == "OK";
        }

        public static Record_Assistito_Anagrafica getPazienteFromCodiceFiscale(string codice_fiscale)
        {
            Record_Assistito_Anagrafica pRecord = new Record_Assistito_Anagrafica();

            // Only the first search argument is filled. No result code is checked here, so callers
            // must inspect the returned record themselves.
            pRecord.Search(codice_fiscale, "", "", "", "", ref Utils.oGB.MyDB);
            
            return pRecord;
        }

        public static List<Record_Esami_Esiti> GetEsitiLaboratorioFromIdCDA(string idCDA)
        {
            List<Record_Esami_Esiti> EsitiLaboratorio = new List<Record_Esami_Esiti>();

            // Rows are matched on codice_referto_sole, with the id passed through
            // ValidateData.SQLString before it is concatenated into the query.
            string strSQL ="SELECT * FROM fpf_esami_esiti WHERE codice_referto_sole = " + ValidateData.SQLString(idCDA);

            System.Data.DataView pDataView = new System.Data.DataView();

            // If getView returns anything other than "OK", the method returns an empty list
            // instead of raising an error.
            if (Utils.oGB.MyDB.getView(ref pDataView, strSQL, "fpf_esami_esiti") == "OK")
            {
                for (int i = 0; i <= pDataView.Count - 1; i++)
                {
                    Record_Esami_Esiti pRecord = new Record_Esami_Esiti();

                    pRecord.Load_Record(pDataView, ref Utils.oGB.MyDB, i);

                    EsitiLaboratorio.Add(pRecord);
                }

            }

            return EsitiLaboratorio;
        }

    }

}
