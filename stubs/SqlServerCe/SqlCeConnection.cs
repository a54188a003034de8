// Stand-in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), which is Windows-only
// and served by no registry: the members 009 calls, over SQLite (Mono.Data.Sqlite), with SQL CE's
// INFORMATION_SCHEMA views answered from SQLite's catalogue.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : DbConnection
    {
        // INFORMATION_SCHEMA.TABLES and .REFERENTIAL_CONSTRAINTS, filled from SQLite's catalogue at Open.
        private const string Catalogue = @"PRAGMA foreign_keys = ON;
ATTACH DATABASE ':memory:' AS INFORMATION_SCHEMA;
CREATE TABLE INFORMATION_SCHEMA.TABLES (TABLE_NAME);
INSERT INTO INFORMATION_SCHEMA.TABLES SELECT name FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%';
CREATE TABLE INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS (CONSTRAINT_TABLE_NAME, UNIQUE_CONSTRAINT_TABLE_NAME);
INSERT INTO INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS SELECT m.name, f.""table"" FROM main.sqlite_master m, pragma_foreign_key_list(m.name) f WHERE f.seq = 0;";

        private readonly SqliteConnection _inner = new SqliteConnection();
        private string _connectionString;

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner { get { return _inner; } }

        // Only Data Source is kept: SQLite here has no encryption, so Password must not reach it.
        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = value };
                _inner.ConnectionString = "Data Source=" + builder["Data Source"] + ";FailIfMissing=True";
                _connectionString = value;
            }
        }

        public override string Database { get { return _inner.Database; } }
        public override string DataSource { get { return _inner.DataSource; } }
        public override string ServerVersion { get { return _inner.ServerVersion; } }
        public override ConnectionState State { get { return _inner.State; } }

        public override void ChangeDatabase(string databaseName) { _inner.ChangeDatabase(databaseName); }
        public override void Close() { _inner.Close(); }

        public override void Open()
        {
            _inner.Open();
            using (SqliteCommand command = new SqliteCommand(Catalogue, _inner))
            {
                command.ExecuteNonQuery();
            }
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, _inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand { Connection = this };
        }
    }
}
