// Stand-in for SQL Server's SqlDataAdapter (System.Data.SqlClient), compiled into 009 off Windows: Fill is
// DbDataAdapter's own, reading through the SQLite-backed SqlCommand.
using System.Data.Common;

namespace System.Data.SqlClient
{
    internal class SqlDataAdapter : DbDataAdapter
    {
        public SqlDataAdapter(SqlCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
