// Stand-in for SQL Server Compact's SqlCeTransaction (System.Data.SqlServerCe, Windows-only): forwards to
// a Mono.Data.Sqlite transaction.
using Mono.Data.Sqlite;
using SqliteForwarding;

namespace System.Data.SqlServerCe
{
    public class SqlCeTransaction : ForwardingTransaction
    {
        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner) : base(connection, inner)
        {
        }
    }
}
