// Stand-in for SQL Server's SqlCommand (System.Data.SqlClient), compiled into 009 off Windows: forwards to a
// Mono.Data.Sqlite command.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal class SqlCommand : DbCommand
    {
        private readonly SqliteCommand _inner = new SqliteCommand();
        private SqlConnection _connection;
        private SqlTransaction _transaction;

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
                _connection = (SqlConnection)value;
                _inner.Connection = _connection == null ? null : _connection.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set
            {
                _transaction = (SqlTransaction)value;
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
}
