/*
 * Builds a throwaway archive for the DAL tests. It creates a temp directory holding two SQLite
 * files built from schema.sql and seeded with owner, users, municipalities and exemptions. It
 * writes three XML files that point at them, plus HKLM values that point at the XML files and the
 * master file. A test constructs one and calls Apri to open a DFDDAL that reads those values.
 * Disposing it closes that DAL and deletes the directory, and also the VALVIVEX key if the key was
 * absent when the type first loaded. Paziente writes through the session Apri opened, so Apri has
 * to run before it; Sql and Scalar work on either file directly.
 */
using System;
using System.IO;
using DFDDB_core;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

// DFDDAL keeps process-wide state (Utils.oGB, DFDDB_core.Global): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace valvivex.Integra.DAL.DFD.Tests
{
    /// <summary>
    /// An archive as a run sets it up: the SQLite files from schema.sql, the three XML files and the HKLM values.
    /// </summary>
    public sealed class Archivio : IDisposable
    {
        public const string Config = @"HKEY_LOCAL_MACHINE\SOFTWARE\VALVIVEX\DFD\Config";
        public const string CfTitolare = "BNCGPP60A01H501X";
        public static readonly Guid Utente = new Guid("11111111-1111-1111-1111-111111111111");
        public static readonly Guid Sostituto = new Guid("22222222-2222-2222-2222-222222222222");

        /// <summary>
        /// A fresh GUID per instance, so two tests never share the same files even when one fails
        /// to clean up.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "dfd-" + Guid.NewGuid().ToString("N"));
        // Removed after each test when the tests added it (Mono itself makes HKLM\SOFTWARE on first use).
        private static readonly bool ChiaveCreata = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\VALVIVEX") == null;

        public Archivio()
        {
            Directory.CreateDirectory(Dir);
            // Both files get the same schema, owner row and owner user; only Db receives the
            // substitute, the third user and the lookup tables below.
            foreach (string db in new[] { Db, Master })
            {
                // schema.sql is read from the test output directory, and it is read once for each
                // file.
                Sql(db, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
                Sql(db, "INSERT INTO fpf_titolare VALUES ('TITOLARE')");
                // Utente is passed as a Guid, and Run turns it into the text form the archive
                // stores.
                Sql(db, "INSERT INTO fpf_utenti VALUES (@p0, 'TITOLARE', 'S', @p1, 'R1', 'Giuseppe', 'Bianchi', 'N', 'N')", Utente, CfTitolare);
            }
            Sql(Db, "INSERT INTO fpf_utenti VALUES (@p0, 'SOST', 'S', 'VRDLGU70A01F205X', 'R2', 'Luigi', 'Verdi', 'S', 'S')", Sostituto);
            Sql(Db, "INSERT INTO fpf_utenti VALUES (@p0, 'OFF', 'N', 'XXXXXX70A01F205X', '', '', '', 'S', 'N')", Guid.NewGuid());
            Sql(Db, "INSERT INTO tab_comuni VALUES ('H501', '058091', 'Roma', 'RM'), ('F205', '015146', 'Milano', 'MI'), ('Z100', '999201', 'Albania', 'EE')");
            // The 013 row's 'BD013', 'C1' and 'PA' and its date reappear in the stored exemption
            // in ClinicaTests, where the date becomes InizioValidita.
            Sql(Db, "INSERT INTO tab_esenzioni VALUES ('013', 'BD013', 'C1', 'PA', '2001-02-03 00:00:00'), ('E01', 'BDE01', 'C2', 'RE', '1800-01-01 00:00:00')");

            // Db is named as the data source for both patients and tables, so every non-master
            // read goes to archivio.db.
            File.WriteAllText(Path.Combine(Dir, "connessione.xml"), "<Data_Connessione><DataSource_Assistiti>" + Db
                + "</DataSource_Assistiti><InitialCatalog_Assistiti>fpf</InitialCatalog_Assistiti><DataSource_Tabelle>" + Db
                + "</DataSource_Tabelle><InitialCatalog_Tabelle>fpf</InitialCatalog_Tabelle></Data_Connessione>");
            File.WriteAllText(Path.Combine(Dir, "parametri.xml"), "<Data_Parametri><Rete>N</Rete></Data_Parametri>");
            File.WriteAllText(Path.Combine(Dir, "titolare.xml"), "<Data_Titolare><Codice_Utente>TITOLARE</Codice_Utente><Codice_Fiscale_Titolare>"
                + CfTitolare + "</Codice_Fiscale_Titolare><Cognome>Bianchi</Cognome><Nome>Giuseppe</Nome><Codice_Regionale>R1</Codice_Regionale>"
                + "<Codice_ASL>201</Codice_ASL><Residenza_Comune>Roma</Residenza_Comune><Residenza_Provincia>RM</Residenza_Provincia>"
                + "<Studio_Comune>Milano</Studio_Comune><Studio_Provincia>MI</Studio_Provincia><Studio_Indirizzo>Via Po 1</Studio_Indirizzo>"
                + "<Studio_Telefono>02123</Studio_Telefono><email_titolare>gb@example.org</email_titolare></Data_Titolare>");

            // Registry.SetValue creates the Config key path when it does not exist yet, which is
            // why no explicit CreateSubKey is needed.
            Registry.SetValue(Config, "current_connection", Path.Combine(Dir, "connessione.xml"));
            Registry.SetValue(Config, "parametri", Path.Combine(Dir, "parametri.xml"));
            Registry.SetValue(Config, "titolare", Path.Combine(Dir, "titolare.xml"));
            // Left empty here; ArchivioTests sets a name in it and expects opening to fail.
            Registry.SetValue(Config, "db_rete", "");
            // The logged-in user is Utente's GUID string; ArchivioTests clears it to make opening
            // fail.
            Registry.SetValue(Config, "utenteLoggato", Utente.ToString());
            // The subkey is named after the owner code 'TITOLARE' used in fpf_titolare and
            // titolare.xml. Unified calls open master_path, and a non-empty master_rete makes them
            // throw.
            Registry.SetValue(Config + @"\TITOLARE", "master_path", Master);
            Registry.SetValue(Config + @"\TITOLARE", "master_name", "master");
            Registry.SetValue(Config + @"\TITOLARE", "master_user", "");
            Registry.SetValue(Config + @"\TITOLARE", "master_pwd", "");
            Registry.SetValue(Config + @"\TITOLARE", "master_rete", "");
        }

        public string Db
        {
            get { return Path.Combine(Dir, "archivio.db"); }
        }

        public string Master
        {
            get { return Path.Combine(Dir, "master.db"); }
        }

        /// <summary>
        /// Runs SQL on one of the files, with @p0, @p1, ... taken from values (GUIDs as the archive keeps them).
        /// </summary>
        public static void Sql(string db, string sql, params object[] values)
        {
            Run(db, sql, values, c => c.ExecuteNonQuery());
        }

        public static object Scalar(string db, string sql, params object[] values)
        {
            return Run(db, sql, values, c => c.ExecuteScalar());
        }

        private static T Run<T>(string db, string sql, object[] values, Func<SqliteCommand, T> execute)
        {
            // BinaryGUID=False makes GUID columns read and write as text, matching the string form
            // Guid parameters are bound with below.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + db + ";BinaryGUID=False"))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i] is Guid ? values[i].ToString() : values[i]);
                return execute(command);
            }
        }

        /// <summary>
        /// A patient stored through the open session, as the archive's own program would.
        /// </summary>
        public static Guid Paziente(string cf, string cognome, string nome, Action<Record_Assistito_Anagrafica> set = null)
        {
            // These defaults fill the fields an insert needs; the optional set callback runs
            // afterwards and can override them, as VerifiesTheEnrolments does with
            // iscrizione_data.
            Record_Assistito_Anagrafica r = new Record_Assistito_Anagrafica { codice_fiscale = cf, cognome = cognome, nome = nome, sesso = "M",
                nascita_data = new DateTime(1980, 1, 1), tipo_ricetta = "NA" };
            set?.Invoke(r);
            // The insert goes through Utils.oGB.MyDB, the process-wide database the last Apri
            // opened, so a DAL must be open first.
            r.Insert(ref Utils.oGB.MyDB);
            // rc carries the insert's outcome; anything but "OK" fails the calling test here.
            Assert.Equal("OK", r.rc);
            return r.rowguid;
        }

        /// <summary>
        /// The DAL as a caller opens it.
        /// </summary>
        public DFDDAL Apri()
        {
            // Each call creates a new DFDDAL and keeps only the latest in Dal, so only that one is
            // closed by Dispose.
            Dal = new DFDDAL();
            return Dal;
        }

        public DFDDAL Dal { get; private set; }

        public void Dispose()
        {
            Dal?.Close();
            // ChiaveCreata is fixed once per process, so the key is removed only if it was missing
            // before the first archive was built; false means a missing key does not throw.
            if (ChiaveCreata)
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\VALVIVEX", false);
            // Recursive delete of both SQLite files and the XML files; it runs after Close.
            Directory.Delete(Dir, true);
        }
    }
}
