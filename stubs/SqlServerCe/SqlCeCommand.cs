// Stand-in for SQL Server Compact's SqlCeCommand (System.Data.SqlServerCe, Windows-only): forwards to a
// Mono.Data.Sqlite command.
using SqliteForwarding;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : ForwardingCommand<SqlCeConnection, SqlCeTransaction>
    {
    }
}
