/*
 * Keeps the static context oGB connected to the patient database (MyDB) and the table database
 * (MyTB). Configuration file paths, the network archive and the logged-in user are read from the
 * machine registry. ConnectCurrentDb and ConnectMaster both go through ConnectDb, which reloads
 * the parameter and owner files only when their path changed or the file was written after the
 * last load, then opens new connections or reuses the existing ones. The last_* statics hold what
 * was loaded, so repeated calls reconnect only when something differs. The CDA routines format a
 * lab result's reference range and flag numeric values that fall outside it.
 */
using valvivex.Integra.DAL.DFD.Exceptions;
using valvivex.CDA.Data;
using System;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using DFDDB_core;
using Microsoft.Win32;
using valvivex.CDA.Reader;
using valvivex.CDA.Reader.PublicCatalogs;
using System.Windows.Forms;
using System.Linq;

namespace valvivex.Integra.DAL.DFD
{
    /// <SUMMARY>
    /// funzioni di utilita'
    /// </summary>
    public class Utils
    {
        #region membri
        /// <summary>
        /// Shared context for every static method here. It is never created in this class, so
        /// callers must assign it before connecting.
        /// </summary>
        public static Data_Global oGB;

        /// <summary>
        /// Path of the last connection file loaded. The value "master" marks that the master path
        /// wrote it last, which forces the next current-connection call to reload its file.
        /// </summary>
        private static string last_file_connessione = "";
        private static DateTime last_connessione_Load = DateTime.MinValue;
        private static Data_Connessione last_connection;

        private static string last_file_parametri = "";
        private static DateTime last_parametri_load = DateTime.MinValue;

        private static string last_file_titolare = "";
        private static DateTime last_titolare_load = DateTime.MinValue;

        /// <summary>
        /// Archive for which Verifica_Abilitazione_Rete last ran. Because it starts empty, the
        /// check is skipped while the archive also stays empty.
        /// </summary>
        private static string last_archivioRete = "";
        #endregion

        #region enumerazioni
        private enum enDbType
        {
            master = 0,
            current = 1
        }
        #endregion

        #region methods
        public static bool ConnectCurrentDb()
        {
            return ConnectDb(enDbType.current);
        }

        public static bool ConnectMaster()
        {
            return ConnectDb(enDbType.master);
        }

        private static bool ConnectDb(enDbType tipo)
        {
            string currentconn, parametri;
            string titolare;
            string connString;
            Guid user;

            string regString = "HKEY_LOCAL_MACHINE\\SOFTWARE\\VALVIVEX\\DFD\\Config\\";

            currentconn = Registry.GetValue(regString, "current_connection", "predefinita.connessione.xml").ToString();
            parametri   = Registry.GetValue(regString, "parametri", "predefinita.connessione.xml").ToString();
            titolare    = Registry.GetValue(regString, "titolare", "predefinito.titolare.xml").ToString();
            connString  = Registry.GetValue(regString, "db_rete", "").ToString();
            // The user Guid is built from the registry string, so a missing or malformed
            // utenteLoggato value makes the Guid constructor throw.
            user        = new Guid(Registry.GetValue(regString,"utenteLoggato","").ToString());

            string strMsgErr = "";

            // Parameters and owner are loaded first because the connection steps below read
            // oGB.obj_Titolare.Codice_Utente. A reload happens when nothing is loaded yet, the
            // path changed, or the file's last write time is later than the previous load.
            if (Global.obj_Parametri == null || parametri != last_file_parametri || new FileInfo(parametri).LastWriteTime > last_parametri_load)
            {
                Global.obj_Parametri = new Data_Parametri();
                Global.obj_Parametri = Global.obj_Parametri.Load(parametri, Global.obj_Parametri.GetType(), ref strMsgErr);
                last_parametri_load = DateTime.Now;
                last_file_parametri = parametri;
            }

            if (oGB.obj_Titolare == null || titolare != last_file_titolare || new FileInfo(titolare).LastWriteTime > last_titolare_load)
            {
                Data_Titolare temp_titolare = new Data_Titolare();
                temp_titolare = temp_titolare.Load(titolare, typeof(Data_Titolare), ref strMsgErr);
                // Unlike the parameters file, a load error on the owner file throws
                // DFDDALException and leaves the previously loaded owner in place.
                if (strMsgErr != "")
                    throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02000, new string[] { "Impossibile aprire il file " + titolare + "\n" + strMsgErr });
                oGB.obj_Titolare = temp_titolare;
                last_titolare_load = DateTime.Now;
                last_file_titolare = titolare;
            }

            if (tipo == enDbType.current)
            {
                // After setConnection, MyDB exists, so Archivio_Rete can be set from db_rete
                // before the network setup reads it.
                if (!setConnection(currentconn)) return false;
                oGB.MyDB.Archivio_Rete = connString;
                if (!inizializzaConnessioneMedicinaDiRete()) return false;
            }
            else 
            {
                if (!setMasterConnection(currentconn)) return false;
            }

            // The user record is reread only when none is cached or the registry Guid differs from
            // the cached rowguid.
            if (oGB.UtenteLoggato == null || oGB.UtenteLoggato.rowguid != user)
            {
                oGB.UtenteLoggato = new Record_Utenti();
                oGB.UtenteLoggato.ReadByGuid(user, ref oGB.MyDB);
            }

            // Network enablement is checked only when the archive differs from the one last
            // verified.
            if ((last_archivioRete != oGB.MyDB.Archivio_Rete))
            {
                Qy.Verifica_Abilitazione_Rete(ref oGB);
                last_archivioRete = oGB.MyDB.Archivio_Rete;
            }

            return true;
        }

        /// <summary>
        /// Replaces MyDB. It closes any previous handle and ignores errors from that close, then
        /// opens a new Pazienti connection and reads its owner. Each failure throws
        /// DFDDALException, so a normal return is true.
        /// </summary>
        private static bool ConnectPazienti(Data_Connessione connection)
        {
            try
            {
                if (oGB.MyDB != null)
                    oGB.MyDB.close();
            }
            catch (Exception ex)
            {}
            oGB.MyDB = new SQL(ref oGB);
            oGB.MyDB.setConnection(connection, SQL.enConnectionType.Pazienti);
            string rc = oGB.MyDB.open();
            if (rc != "OK")
                throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02000, new string[] { "Impossibile aprire il database: " + rc });

            rc = oGB.MyDB.readTitolare();
            if (rc != "OK")
                throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02000, new string[] { "Impossibile determinare il titolare del database: " + rc });

            return rc == "OK";
        }

        /// <summary>
        /// Same replacement for MyTB using a Prontuario connection. A failure to open throws;
        /// otherwise the method returns true.
        /// </summary>
        private static bool ConnectProntuario(Data_Connessione connection)
        {
            try
            {
                if (oGB.MyTB != null)
                    oGB.MyTB.close();
            }
            catch (Exception ex)
            {}

            oGB.MyTB = new SQL(ref oGB);
            oGB.MyTB.setConnection(connection, SQL.enConnectionType.Prontuario);
            string rc = oGB.MyTB.open();
            if (rc != "OK")
                throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02000, new string[] { "Impossibile aprire il prontuario: " + rc });
            return true;
        }

        /// <summary>
        /// Reconnects both databases only when the file was reloaded and its settings differ from
        /// the open handles. The non-short-circuit &amp; calls both connect methods. Otherwise the
        /// current handles are kept and the method returns true.
        /// </summary>
        private static bool setConnection(string connection_file)
        {
            Data_Connessione connection;
            bool connection_present = isConnectionFileChanged(connection_file, out connection);

            if (connection_present && isConnectionChanged(connection))
                return (ConnectPazienti(connection) & ConnectProntuario(connection));

            return true;
        }

        /// <summary>
        /// Master mode takes the table database from the connection file. The patient database
        /// credentials are replaced with values from a per-owner registry subkey, with user and
        /// password decoded by Security.
        /// </summary>
        private static bool setMasterConnection(string connection_file)
        {
            Data_Connessione connection;
            bool connection_present = isConnectionFileChanged(connection_file, out connection);

            if (connection_present)
            {
                if (!ConnectProntuario(connection))
                    return false;
            }

            string regString = "HKEY_LOCAL_MACHINE\\SOFTWARE\\VALVIVEX\\DFD\\Config\\" + oGB.obj_Titolare.Codice_Utente;
            Security crypt = new Security();
            crypt.defineKey("<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");

            connection.UserId_Assistiti          = crypt.decode((string)Registry.GetValue(regString, "master_user", ""), true);
            connection.Password_Assistiti        = crypt.decode((string)Registry.GetValue(regString, "master_pwd", ""), true);
            connection.DataSource_Assistiti      = (string)Registry.GetValue(regString, "master_path", "");
            connection.InitialCatalog_Assistiti  = (string)Registry.GetValue(regString, "master_name", "");
            if (oGB.MyDB == null)
                oGB.MyDB = new SQL(ref oGB);
            oGB.MyDB.Archivio_Rete               = (string)Registry.GetValue(regString, "master_rete", "");
            // Setting this marker makes the next setConnection see a different path, so it reloads
            // its file even if that file is unchanged.
            last_file_connessione = "master";

            // Network setup runs against the current MyDB object, which is created above when
            // absent and already has Archivio_Rete set.
            if (!inizializzaConnessioneMedicinaDiRete())
                return false;
            crypt = null;

            // Only MyDB is reconnected here. ConnectPazienti is still reached when any of the
            // eight compared fields differ, including the MyTB ones.
            if (isConnectionChanged(connection))
                return (ConnectPazienti(connection));

            return true;
        }

        /// <summary>
        /// Loads the file and returns true when either handle is missing, the path differs from the
        /// cached one, or the file was written after the last load. Otherwise it returns false
        /// along with the cached connection. A load error throws DFDDALException.
        /// </summary>
        private static bool isConnectionFileChanged(string connection_file, out Data_Connessione connection)
        {
            if (oGB.MyDB == null || oGB.MyTB == null || connection_file != last_file_connessione ||
                new FileInfo(connection_file).LastWriteTime > last_connessione_Load)
            {
                string strMsgErr = "";
                connection = new Data_Connessione();
                connection = connection.Load(connection_file, typeof(Data_Connessione), ref strMsgErr);
                if (strMsgErr == "")
                {
                    last_connection = connection;
                    last_connessione_Load = DateTime.Now;
                    last_file_connessione = connection_file;
                    return true;
                }
                else
                    throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02000, new string[] { "Impossibile aprire il file " + connection_file + "\n" + strMsgErr });
            }
            else
            {
                connection = last_connection; 
                return false;
            }
        }

        private static bool isConnectionChanged(Data_Connessione connection)
        {
            // Se sono stato costretto a leggere i dati dal file
            // di configurazione, devo ricreare la connessione
            if (oGB.MyDB == null || oGB.MyTB == null 
                                 || oGB.MyDB.DataSource != connection.DataSource_Assistiti
                                 || oGB.MyDB.InitialCatalog != connection.InitialCatalog_Assistiti
                                 || oGB.MyDB.Password != connection.Password_Assistiti
                                 || oGB.MyDB.UserID != connection.UserId_Assistiti
                                 || oGB.MyTB.DataSource != connection.DataSource_Tabelle
                                 || oGB.MyTB.InitialCatalog!= connection.InitialCatalog_Tabelle 
                                 || oGB.MyTB.Password != connection.Password_Tabelle 
                                 || oGB.MyTB.UserID != connection.UserId_Tabelle)
                return true;

            return false;
        }

        /// <summary>
        /// Sets Parametri.Rete to "S" when an archive name is present and to "N" otherwise. For a
        /// network archive, it fetches the network users through UtentiRete when the dataset has no
        /// tables or its first table has no row for the owner's Codice_Utente. Every path returns
        /// true; failures throw.
        /// </summary>
        private static bool inizializzaConnessioneMedicinaDiRete()
        {
            if (!string.IsNullOrEmpty(oGB.MyDB.Archivio_Rete))
            {
                Global.obj_Parametri.Rete = "S";

                if(oGB.DataSetRete == null)
                    oGB.DataSetRete = new System.Data.DataSet();

                if (oGB.DataSetRete.Tables.Count == 0 || 
                    oGB.DataSetRete.Tables[0].Select("codice_utente = '" + oGB.obj_Titolare.Codice_Utente + "'").Length == 0)
                {
                    string rc = oGB.MyDB.UtentiRete(ref oGB.DataSetRete);
                    if (rc != "OK")
                        throw new DFDDALException(DFDDALException.ExceptionCode.INTDFDDAL_02000, new string[] { rc });

                }
                return true;
            }
            Global.obj_Parametri.Rete = "N";
            return true;
        }

        #region routine cda
        /// <summary>
        /// Formats the reference range from the item's low and high bounds. Both bounds give "3 ÷
        /// 10", only a low bound gives "&gt; 3", only a high bound gives "&lt; 10", and neither
        /// gives an empty string.
        /// </summary>
        public static string getRangeString(CDAItems Items)
        {
            string LowValueObservationRange = Items.GetByKey(ExaminationFields.LowValueObservationRange).Value;
            string HighValueObservationRange = Items.GetByKey(ExaminationFields.HighValueObservationRange).Value;
            
            if (!string.IsNullOrEmpty(LowValueObservationRange) && !string.IsNullOrEmpty(HighValueObservationRange))
                return LowValueObservationRange + " ÷ " + HighValueObservationRange;
            if (!string.IsNullOrEmpty(LowValueObservationRange))
                return "> " + LowValueObservationRange;

            if (!string.IsNullOrEmpty(HighValueObservationRange))
                return "< " + HighValueObservationRange;

            return "";
        }

        /// <summary>
        /// Returns "S" when the numeric result lies outside the range. An empty result, no bounds
        /// or a non-numeric result all give an empty string. Example: result "12.5", low "3", high
        /// "10"; 12.5 &gt; 10, so the result is "S".
        /// </summary>
        public static string getAbnormalFlag(CDAItems Items, string valore_esito)
        {
            string LowValueObservationRange = Items.GetByKey(ExaminationFields.LowValueObservationRange).Value;
            string HighValueObservationRange = Items.GetByKey(ExaminationFields.HighValueObservationRange).Value;

            double val = 0;
            double lowVal = 0;
            double hightVal = 0;

            if (valore_esito != "")
            {
                if (LowValueObservationRange != "" || HighValueObservationRange != "")
                {
                    if (double.TryParse(valore_esito, out val))
                    {
                        // A bound that does not parse becomes double.MinValue or double.MaxValue,
                        // so that side can never trigger the flag. Parsing follows the current
                        // culture's number format.
                        if ((double.TryParse(LowValueObservationRange, out lowVal) == false)) lowVal = double.MinValue;
                        if ((double.TryParse(HighValueObservationRange, out hightVal) == false)) hightVal = double.MaxValue;

                        if (val < lowVal | val > hightVal)
                            return "S";
                        else
                            return "";
                    }
                }
            }

            return "";
        }
        #endregion;
        #endregion
    }
}
