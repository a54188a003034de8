// Stand-in for DFDDB_core, the vendor's data layer of the DFD/FPF archive, which cannot be had. Written from the calls
// in valvivex.Integra.DAL.DFD; data lives in SQLite (Mono.Data.Sqlite), schema in schema.sql.
using System;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;

namespace DFDDB_core
{
    public class TitolareArchivio
    {
        public string titolare_archivio = "";
    }

    /// <summary>
    /// A session on one archive. DataSource names the SQLite file; the other connection values are only kept.
    /// A new session carries over the network archive of the global's current one.
    /// </summary>
    public class SQL
    {
        public enum enConnectionType { Pazienti, Prontuario }

        public string DataSource = "";
        public string InitialCatalog = "";
        public string UserID = "";
        public string Password = "";
        public string Archivio_Rete = "";
        public TitolareArchivio Titolare = new TitolareArchivio();

        private SqliteConnection connection;

        public SQL(ref Data_Global gb)
        {
            if (gb.MyDB != null)
                Archivio_Rete = gb.MyDB.Archivio_Rete;
        }

        public void setConnection(Data_Connessione c, enConnectionType type)
        {
            bool pazienti = type == enConnectionType.Pazienti;
            DataSource = pazienti ? c.DataSource_Assistiti : c.DataSource_Tabelle;
            InitialCatalog = pazienti ? c.InitialCatalog_Assistiti : c.InitialCatalog_Tabelle;
            UserID = pazienti ? c.UserId_Assistiti : c.UserId_Tabelle;
            Password = pazienti ? c.Password_Assistiti : c.Password_Tabelle;
        }

        public string open()
        {
            try
            {
                close();
                connection = new SqliteConnection("Data Source=" + DataSource + ";BinaryGUID=False;FailIfMissing=True");
                connection.Open();
                return "OK";
            }
            catch (Exception ex)
            {
                connection = null;
                return ex.Message;
            }
        }

        public void close()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        public string readTitolare()
        {
            try
            {
                DataTable t = Fill("SELECT titolare_archivio FROM fpf_titolare");
                if (t.Rows.Count == 0)
                    return "Nessun titolare in fpf_titolare";
                Titolare.titolare_archivio = Convert.ToString(t.Rows[0][0]);
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public string UtentiRete(ref DataSet ds)
        {
            try
            {
                ds = new DataSet();
                ds.Tables.Add(Fill("SELECT utente AS codice_utente FROM fpf_utenti"));
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Runs the query as given; "OK" also when it returns no rows.
        /// </summary>
        public string GetDataTable(ref DataTable dt, string sql)
        {
            try
            {
                dt = Fill(sql);
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public string getView(ref DataView dv, string sql, string table)
        {
            try
            {
                DataTable t = Fill(sql);
                t.TableName = table;
                dv = t.DefaultView;
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        internal DataTable Fill(string sql, params object[] values)
        {
            using (SqliteCommand command = Command(sql, values))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
            {
                DataTable t = new DataTable();
                adapter.Fill(t);
                return t;
            }
        }

        internal int Execute(string sql, params object[] values)
        {
            using (SqliteCommand command = Command(sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        // Values become @p0, @p1, ...: GUIDs as lower-case text, dates as "yyyy-MM-dd HH:mm:ss".
        private SqliteCommand Command(string sql, object[] values)
        {
            if (connection == null)
                throw new InvalidOperationException("Archivio non aperto: " + DataSource);
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                object v = values[i];
                if (v is Guid)
                    v = v.ToString();
                else if (v is DateTime)
                    v = ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                command.Parameters.AddWithValue("@p" + i, v ?? DBNull.Value);
            }
            return command;
        }
    }

    public static class Qy
    {
        /// <summary>
        /// The vendor's network-archive licence check. No licence can be had here, so it always refuses: a
        /// network archive (Archivio_Rete set) is never enabled; a single archive asks for no enablement.
        /// </summary>
        public static void Verifica_Abilitazione_Rete(ref Data_Global gb)
        {
            if (!string.IsNullOrEmpty(gb.MyDB.Archivio_Rete))
                throw new InvalidOperationException("Archivio di rete non abilitato: " + gb.MyDB.Archivio_Rete);
        }
    }

    /// <summary>
    /// The registry values are kept in plain text here: no key is used and decode hands them back unchanged.
    /// </summary>
    public class Security
    {
        public void defineKey(string key, string iv)
        {
        }

        public string decode(string s, bool b)
        {
            return s;
        }
    }

    public static class ValidateData
    {
        public static bool StringToBool(string s)
        {
            return s == "S";
        }

        public static string BoolToString(bool b)
        {
            return b ? "S" : "N";
        }

        public static string Componi_Indirizzo_Con_Civico(string indirizzo, string civico)
        {
            return (indirizzo ?? "") + (string.IsNullOrEmpty(civico) ? "" : ", " + civico);
        }

        public static string SQLString(this string s)
        {
            return "'" + (s ?? "").Replace("'", "''") + "'";
        }

        public static string getStringValue(this DataView dv, int row, string column, bool trim)
        {
            object v = dv[row][column];
            string s = v == DBNull.Value ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
            return trim ? s.Trim() : s;
        }
    }
}

namespace DFDDB_core.Properties
{
    internal static class Settings
    {
    }
}
