// Stand-in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), which is Windows-only
// and served by no registry: the members 009 calls, over SQLite (Mono.Data.Sqlite), with SQL CE's
// INFORMATION_SCHEMA views answered from SQLite's catalogue.
using System.Data.Common;
using SqliteForwarding;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : ForwardingConnection
    {
        // INFORMATION_SCHEMA.TABLES and .REFERENTIAL_CONSTRAINTS, filled from SQLite's catalogue at Open.
        private const string Catalogue = @"PRAGMA foreign_keys = ON;
ATTACH DATABASE ':memory:' AS INFORMATION_SCHEMA;
CREATE TABLE INFORMATION_SCHEMA.TABLES (TABLE_NAME);
INSERT INTO INFORMATION_SCHEMA.TABLES SELECT name FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%';
CREATE TABLE INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS (CONSTRAINT_TABLE_NAME, UNIQUE_CONSTRAINT_TABLE_NAME);
INSERT INTO INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS SELECT m.name, f.""table"" FROM main.sqlite_master m, pragma_foreign_key_list(m.name) f WHERE f.seq = 0;";

        public SqlCeConnection(string connectionString) : base(Catalogue)
        {
            ConnectionString = connectionString;
        }

        // Only Data Source is kept: SQLite here has no encryption, so Password must not reach it.
        protected override object SqliteFile(DbConnectionStringBuilder builder)
        {
            return builder["Data Source"];
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand { Connection = this };
        }
    }
}
