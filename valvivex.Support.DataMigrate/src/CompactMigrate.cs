using System.Data.SqlServerCe;
using System.Data.Common;
using System.Data;

namespace valvivex.Support.DataMigrate
{
    class CompactMigrate : SqlMigrate
    {
        public CompactMigrate(SqlCeConnection connection)
            : base(connection) { }

        public override DataTable GetData(string cmdText)
        {
            SqlCeCommand command = new SqlCeCommand();
            command.CommandText = cmdText;
            return GetData(command);
        }

        public override DataTable GetData(DbCommand command)
        {
            command.Connection = (SqlCeConnection)this.Connection;
            if (this.Transaction != null) { command.Transaction = (SqlCeTransaction)this.Transaction; }
            SqlCeDataAdapter adapter = new SqlCeDataAdapter((SqlCeCommand)command);
            DataTable dt = new DataTable();
            adapter.Fill(dt);
            return dt;
        }

        public override int ExecuteCmd(string cmdText)
        {
            SqlCeCommand command = new SqlCeCommand();
            command.CommandText = cmdText;
            return ExecuteCmd(command);
        }

        public override int ExecuteCmd(DbCommand command)
        {
            command.Connection = (SqlCeConnection)this.Connection;
            if (this.Transaction != null) { command.Transaction = (SqlCeTransaction)this.Transaction; }
            return ((SqlCeCommand)command).ExecuteNonQuery();
        }

        public override DataTable GetMasterTable()
        {
            return GetData(@"SELECT INFORMATION_SCHEMA.TABLES.TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE INFORMATION_SCHEMA.TABLES.TABLE_NAME NOT IN (SELECT INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS.CONSTRAINT_TABLE_NAME FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS)");
        }

        public override DataTable GetDetailTable()
        {
            return GetData(@"SELECT INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS.CONSTRAINT_TABLE_NAME FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS");
        }
    }
}
