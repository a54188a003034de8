// Stand-in for SQL Server, which cannot be had here: System.Data.SqlClient's members that 009 calls,
// over SQLite (Mono.Data.Sqlite), with sys.tables / sys.foreign_keys / sys.foreign_key_columns /
// sys.objects and OBJECT_NAME answered from SQLite's catalogue. Compiled into 009 only off Windows.
using System.Data.Common;
using Mono.Data.Sqlite;
using SqliteForwarding;

namespace System.Data.SqlClient
{
    internal class SqlConnection : ForwardingConnection
    {
        // sys catalogue views, filled from SQLite's catalogue at Open; an object id is the table's name
        // and a foreign key's id is "<table>#<pragma id>".
        private const string Catalogue = @"PRAGMA foreign_keys = ON;
ATTACH DATABASE ':memory:' AS sys;
CREATE TABLE sys.tables (name, object_id);
INSERT INTO sys.tables SELECT name, name FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%';
CREATE TABLE sys.objects (object_id, name);
INSERT INTO sys.objects SELECT name, name FROM sys.tables;
CREATE TABLE sys.foreign_keys (object_id, parent_object_id, referenced_object_id);
INSERT INTO sys.foreign_keys SELECT m.name || '#' || f.id, m.name, f.""table"" FROM main.sqlite_master m, pragma_foreign_key_list(m.name) f WHERE f.seq = 0;
CREATE TABLE sys.foreign_key_columns (constraint_object_id, parent_object_id, referenced_object_id);
INSERT INTO sys.foreign_key_columns SELECT m.name || '#' || f.id, m.name, f.""table"" FROM main.sqlite_master m, pragma_foreign_key_list(m.name) f;";

        static SqlConnection()
        {
            SqliteFunction.RegisterFunction(typeof(ObjectName));
        }

        public SqlConnection(string connectionString) : base(Catalogue)
        {
            ConnectionString = connectionString;
        }

        // Only the file (Data Source or Server) is kept: Initial Catalog, credentials and Password are dropped.
        protected override object SqliteFile(DbConnectionStringBuilder builder)
        {
            object file;
            if (!builder.TryGetValue("Data Source", out file)) { file = builder["Server"]; }
            return file;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCommand { Connection = this };
        }

        // OBJECT_NAME(id): here an object id is the table's name.
        [SqliteFunction(Name = "OBJECT_NAME", Arguments = 1, FuncType = FunctionType.Scalar)]
        internal class ObjectName : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0];
            }
        }
    }
}
