// Stand-in for SQL Server, which cannot be had here: System.Data.SqlClient's members that 009 calls,
// over SQLite (Mono.Data.Sqlite), with sys.tables / sys.foreign_keys / sys.foreign_key_columns /
// sys.objects and OBJECT_NAME answered from SQLite's catalogue. Compiled into 009 only off Windows.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal class SqlConnection : DbConnection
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

        private readonly SqliteConnection _inner = new SqliteConnection();
        private string _connectionString;

        static SqlConnection()
        {
            SqliteFunction.RegisterFunction(typeof(ObjectName));
        }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner { get { return _inner; } }

        // Only the file (Data Source or Server) is kept: Initial Catalog, credentials and Password are dropped.
        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = value };
                object file;
                if (!builder.TryGetValue("Data Source", out file)) { file = builder["Server"]; }
                _inner.ConnectionString = "Data Source=" + file + ";FailIfMissing=True";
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
            return new SqlTransaction(this, _inner.BeginTransaction(isolationLevel));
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
