// Stand-in for SQL Server's SqlCommand (System.Data.SqlClient), compiled into 009 off Windows: forwards to a
// Mono.Data.Sqlite command.
using SqliteForwarding;

namespace System.Data.SqlClient
{
    internal class SqlCommand : ForwardingCommand<SqlConnection, SqlTransaction>
    {
    }
}
