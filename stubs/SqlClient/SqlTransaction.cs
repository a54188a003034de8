// Stand-in for SQL Server's SqlTransaction (System.Data.SqlClient), compiled into 009 off Windows: forwards
// to a Mono.Data.Sqlite transaction.
using Mono.Data.Sqlite;
using SqliteForwarding;

namespace System.Data.SqlClient
{
    internal class SqlTransaction : ForwardingTransaction
    {
        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner) : base(connection, inner)
        {
        }
    }
}
