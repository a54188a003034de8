// Stand-in for DFDDB_core, the vendor's data layer of the DFD/FPF archive, which cannot be had. Written from the calls
// in valvivex.Integra.DAL.DFD; data lives in SQLite (Mono.Data.Sqlite), schema in schema.sql.
using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;

namespace DFDDB_core
{
    /// <summary>
    /// Process-wide state of the data layer.
    /// </summary>
    public static class Global
    {
        public static Data_Global GB;
        public static Data_Parametri obj_Parametri;
    }

    /// <summary>
    /// The open sessions and what was read at connect. Fields, because the callers pass them by ref.
    /// </summary>
    public class Data_Global
    {
        public SQL MyDB;
        public SQL MyTB;
        public Data_Titolare obj_Titolare;
        public Record_Utenti UtenteLoggato;
        public DataSet DataSetRete;

        public void Init()
        {
            MyDB = null;
            MyTB = null;
            obj_Titolare = null;
            UtenteLoggato = null;
            DataSetRete = null;
        }
    }

    internal static class XmlFile
    {
        /// <summary>
        /// Reads an XmlSerializer file; on any error sets errMsg and hands back the given instance.
        /// </summary>
        internal static object Load(object current, string file, Type type, ref string errMsg)
        {
            try
            {
                using (StreamReader reader = new StreamReader(file))
                {
                    return new XmlSerializer(type).Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return current;
            }
        }
    }

    /// <summary>
    /// Connection file: the patients' archive (Assistiti) and the tables (Tabelle). DataSource is the SQLite file.
    /// </summary>
    public class Data_Connessione
    {
        public string DataSource_Assistiti = "";
        public string InitialCatalog_Assistiti = "";
        public string UserId_Assistiti = "";
        public string Password_Assistiti = "";
        public string DataSource_Tabelle = "";
        public string InitialCatalog_Tabelle = "";
        public string UserId_Tabelle = "";
        public string Password_Tabelle = "";

        public Data_Connessione Load(string file, Type type, ref string errMsg)
        {
            return (Data_Connessione)XmlFile.Load(this, file, type, ref errMsg);
        }
    }

    public class Data_Parametri
    {
        public string Rete = "";

        public Data_Parametri Load(string file, Type type, ref string errMsg)
        {
            return (Data_Parametri)XmlFile.Load(this, file, type, ref errMsg);
        }
    }

    /// <summary>
    /// The doctor who owns the archive.
    /// </summary>
    public class Data_Titolare
    {
        public string Codice_Utente = "";
        public string Codice_Fiscale_Titolare = "";
        public string Cognome = "";
        public string Nome = "";
        public string Codice_Regionale = "";
        public string Codice_ASL = "";
        public string Residenza_Comune = "";
        public string Residenza_Provincia = "";
        public string Residenza_CAP = "";
        public string Residenza_Indirizzo = "";
        public string Residenza_Telefono = "";
        public string Studio_Comune = "";
        public string Studio_Provincia = "";
        public string Studio_CAP = "";
        public string Studio_Indirizzo = "";
        public string Studio_Telefono = "";
        public string cellulare_titolare = "";
        public string email_titolare = "";

        public Data_Titolare Load(string file, Type type, ref string errMsg)
        {
            return (Data_Titolare)XmlFile.Load(this, file, type, ref errMsg);
        }
    }
}
