using System.Data.Common;
using System.Data.SqlClient;
using System.Data;

namespace valvivex.Support.DataMigrate
{
    class ServerMigrate : SqlMigrate
    {
        /// <param name="connection">Conexão com o banco de dados SQL Server.</param>
        public ServerMigrate(SqlConnection connection) : base(connection) { }

        public override DataTable GetData(string cmdText)
        {
            SqlCommand command = new SqlCommand();
            command.CommandText = cmdText;
            return this.GetData(command);
        }

        public override DataTable GetData(DbCommand command)
        {
            command.Connection = (SqlConnection)Connection;
            if (Transaction != null) { command.Transaction = (SqlTransaction)Transaction; }
            SqlDataAdapter adapter = new SqlDataAdapter((SqlCommand)command);
            DataTable dt = new DataTable();
            adapter.Fill(dt);
            return dt;
        }

        public override int ExecuteCmd(string cmdText)
        {
            SqlCommand command = new SqlCommand();
            command.CommandText = cmdText;
            return ExecuteCmd(command);
        }

        public override int ExecuteCmd(DbCommand command)
        {
            command.Connection = (SqlConnection)Connection;
            if (Transaction != null) { command.Transaction = (SqlTransaction)Transaction; }
            return ((SqlCommand)command).ExecuteNonQuery();
        }

        public override DataTable GetMasterTable()
        {
            return GetData("SELECT * FROM sys.tables WHERE name not in (SELECT OBJECT_NAME(f.parent_object_id) AS TableName FROM sys.foreign_keys AS f INNER JOIN sys.foreign_key_columns AS fc ON f.OBJECT_ID = fc.constraint_object_id INNER JOIN sys.objects AS o ON o.OBJECT_ID = fc.referenced_object_id)");
        }

        public override DataTable GetDetailTable()
        {
            return GetData("SELECT OBJECT_NAME(f.parent_object_id) AS TableName FROM sys.foreign_keys AS f INNER JOIN sys.foreign_key_columns AS fc ON f.OBJECT_ID = fc.constraint_object_id INNER JOIN sys.objects AS o ON o.OBJECT_ID = fc.referenced_object_id");
        }
    }
}
