using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Mono.Unix;
using Xunit;

namespace valvivex.Support.DataMigrate.Tests
{
    public class StudioIntegraMigrateTests : IDisposable
    {
        // visita is created before paziente, so only the FK catalogue puts the master first.
        private const string Schema = "CREATE TABLE visita (paziente INTEGER NOT NULL REFERENCES paziente (id), urgente BIT, nota NTEXT);"
            + "CREATE TABLE paziente (id INTEGER PRIMARY KEY, CFMedico NVARCHAR(16), nome NVARCHAR(50), attivo BIT, foto IMAGE);";
        private const string Pazienti = "INSERT INTO paziente VALUES (1, 'AAA', 'Rossi', 1, x'00'), (2, 'BBB', NULL, 0, NULL);";
        private const string Visite = "INSERT INTO visita VALUES (1, 1, NULL), (2, 0, 'controllo');";
        // quote() shows how each value is stored: a BIT written as 'True' would not match 1.
        private const string PazientiRows = "SELECT group_concat(quote(id) || quote(CFMedico) || quote(nome) || quote(attivo) || quote(foto), ' ') FROM (SELECT * FROM paziente ORDER BY id)";
        private const string VisiteRows = "SELECT group_concat(quote(paziente) || quote(urgente) || quote(nota), ' ') FROM (SELECT * FROM visita ORDER BY paziente)";

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "migrate-" + Guid.NewGuid().ToString("N"));
        private readonly string _compact, _server;

        public StudioIntegraMigrateTests()
        {
            Directory.CreateDirectory(_dir);
            _compact = Path.Combine(_dir, "integra.sdf");
            _server = Path.Combine(_dir, "integra.db");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private static string Sql(string file, string sql)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + file))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, conn))
                {
                    return Convert.ToString(cmd.ExecuteScalar());
                }
            }
        }

        private string Source(string mode) { return mode == "0" ? _compact : _server; }

        private string Dest(string mode) { return mode == "0" ? _server : _compact; }

        private void Run(string mode)
        {
            new StudioIntegraMigrate().Run("Data Source=" + _compact, "Data Source=" + _server, "AAA", mode);
        }

        [Theory]
        [InlineData("0")] // Compact -> SQL Server
        [InlineData("1")] // SQL Server -> Compact
        public void Run_CopiesTheRowsTheDestinationLacks(string mode)
        {
            Sql(Source(mode), Schema + Pazienti);
            Sql(Dest(mode), Schema + "INSERT INTO paziente VALUES (2, 'BBB', NULL, 0, NULL);");

            Run(mode);

            Assert.Equal(Sql(Source(mode), PazientiRows), Sql(Dest(mode), PazientiRows));
        }

        [Fact]
        public void Run_FilterCopiesOnlyTheUsersRows()
        {
            string conf = Path.Combine(Path.GetDirectoryName(typeof(StudioIntegraMigrate).Assembly.Location), "MigrateConf.xml");
            string original = File.ReadAllText(conf);
            File.WriteAllText(conf, "<migrateConf><filter tableName=\"paziente\" fieldName=\"CFMedico\"/></migrateConf>");
            try
            {
                Sql(_compact, Schema + Pazienti + Visite);
                Sql(_server, Schema);

                Run("0");

                Assert.Equal("1'AAA''Rossi'1X'00'", Sql(_server, PazientiRows));
                // the other user's visit fails its FK on insert: that row is skipped, the Run goes on
                Assert.Equal("11NULL", Sql(_server, VisiteRows));
            }
            finally
            {
                File.WriteAllText(conf, original);
            }
        }

        [Theory]
        [InlineData("0")]
        [InlineData("1")]
        public void Run_FailureRollsBackTheDestinationAndRethrows(string mode)
        {
            Sql(Source(mode), Schema + Pazienti);
            // ricetta is missing from the source: its SELECT fails after paziente was copied
            Sql(Dest(mode), Schema + "CREATE TABLE ricetta (farmaco NVARCHAR(50));");

            Assert.Throws<SqliteException>(() => Run(mode));

            Assert.Equal("0", Sql(Dest(mode), "SELECT COUNT(*) FROM paziente"));
        }

        // the files of the test's folder this process holds open, as /proc/self/fd lists them
        private string[] OpenFiles()
        {
            return Directory.GetFiles("/proc/self/fd").Select(UnixPath.TryReadLink).Where(f => f != null && f.StartsWith(_dir)).ToArray();
        }

        [Fact]
        public void Run_ClosesBothConnections()
        {
            Sql(_compact, Schema + Pazienti);
            Sql(_server, Schema);
            StudioIntegraMigrate migrate = new StudioIntegraMigrate();

            // a server that cannot be opened: the compact connection opened before it is closed too
            Assert.ThrowsAny<Exception>(() => migrate.Run("Data Source=" + _compact, "Data Source=" + _dir + "/none.db", "AAA", "0"));
            Assert.Empty(OpenFiles());

            migrate.Run("Data Source=" + _compact, "Data Source=" + _server, "AAA", "0");
            // SQLite lets a closed database go once the statements of the run's dropped commands are finalized
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Empty(OpenFiles());
            GC.KeepAlive(migrate);
        }

        [Fact]
        public void Run_TwiceInsertsNothingNew()
        {
            Sql(_compact, Schema + Pazienti + Visite);
            Sql(_server, Schema);

            Run("0");
            Run("0");

            // visita has no key: only the comparison (NULL as "is null", BIT as 1/0) keeps the rows single
            Assert.Equal(Sql(_compact, VisiteRows), Sql(_server, VisiteRows));
        }

        [Theory]
        [InlineData("0")]
        [InlineData("1")]
        public void Run_CopiesMastersBeforeDetails(string mode)
        {
            Sql(Source(mode), Schema + Pazienti + Visite);
            Sql(Dest(mode), Schema);

            Run(mode);

            Assert.Equal(Sql(Source(mode), VisiteRows), Sql(Dest(mode), VisiteRows));
        }
    }
}
