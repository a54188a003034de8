// Stand-in for SQL Server Compact's SqlCeDataAdapter (System.Data.SqlServerCe, Windows-only): Fill is
// DbDataAdapter's own, reading through the SQLite-backed SqlCeCommand.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
