// Stand-in for SQL Server's SqlTransaction (System.Data.SqlClient), compiled into 009 off Windows: forwards
// to a Mono.Data.Sqlite transaction.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal class SqlTransaction : DbTransaction
    {
        private readonly SqlConnection _connection;

        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; }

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
