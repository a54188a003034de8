// Part of the stand-ins, not of any product: ADO.NET connection, command and transaction bases that forward
// to Mono.Data.Sqlite. The SQL Server Compact stand-in (this assembly) and the SQL Server one (stubs/SqlClient,
// compiled into 009) both derive from them.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqliteForwarding
{
    public abstract class ForwardingConnection : DbConnection
    {
        private readonly SqliteConnection _inner = new SqliteConnection();
        private readonly string _catalogue;
        private string _connectionString;

        /// <summary>
        /// catalogue: the SQL run at each Open that answers the product's catalogue views from SQLite's.
        /// </summary>
        protected ForwardingConnection(string catalogue)
        {
            _catalogue = catalogue;
        }

        protected internal SqliteConnection Inner { get { return _inner; } }

        /// <summary>
        /// The SQLite file named by the connection string; nothing else of it reaches SQLite.
        /// </summary>
        protected abstract object SqliteFile(DbConnectionStringBuilder builder);

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                // Only the file that SqliteFile picks reaches SQLite, so every other key of the
                // given string is dropped; FailIfMissing=True makes Open throw when that file does
                // not exist instead of letting SQLite create an empty one.
                _inner.ConnectionString = "Data Source=" + SqliteFile(new DbConnectionStringBuilder { ConnectionString = value }) + ";FailIfMissing=True";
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
            // The catalogue SQL runs once per Open, so its views are snapshots: tables or foreign
            // keys created later on the same open connection do not appear there, unlike the live
            // catalogue views of the real providers.
            using (SqliteCommand command = new SqliteCommand(_catalogue, _inner))
            {
                command.ExecuteNonQuery();
            }
        }
    }

    public abstract class ForwardingCommand<TConnection, TTransaction> : DbCommand
        where TConnection : ForwardingConnection
        where TTransaction : ForwardingTransaction
    {
        private readonly SqliteCommand _inner = new SqliteCommand();
        private TConnection _connection;
        private TTransaction _transaction;

        /// <summary>
        /// Parameters hides the base property with SQLite's own collection, so callers get
        /// SqliteParameter objects, not the provider's own parameter type.
        /// </summary>
        public new SqliteParameterCollection Parameters { get { return _inner.Parameters; } }

        public override string CommandText { get { return _inner.CommandText; } set { _inner.CommandText = value; } }
        public override int CommandTimeout { get { return _inner.CommandTimeout; } set { _inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return _inner.CommandType; } set { _inner.CommandType = value; } }
        public override bool DesignTimeVisible { get { return _inner.DesignTimeVisible; } set { _inner.DesignTimeVisible = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return _inner.UpdatedRowSource; } set { _inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return _inner.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = (TConnection)value;
                _inner.Connection = _connection == null ? null : _connection.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set
            {
                _transaction = (TTransaction)value;
                _inner.Transaction = _transaction == null ? null : _transaction.Inner;
            }
        }

        public override void Cancel() { _inner.Cancel(); }
        public override void Prepare() { _inner.Prepare(); }
        public override int ExecuteNonQuery() { return _inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return _inner.ExecuteScalar(); }
        protected override DbParameter CreateDbParameter() { return _inner.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return _inner.ExecuteReader(behavior); }
    }

    public abstract class ForwardingTransaction : DbTransaction
    {
        private readonly DbConnection _connection;

        protected ForwardingTransaction(DbConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        protected internal SqliteTransaction Inner { get; }

        protected override DbConnection DbConnection { get { return _connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Inner.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
