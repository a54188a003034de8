using System;
using System.Data;
using System.Xml;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Data.SqlClient;
using System.Reflection;

namespace valvivex.Support.DataMigrate
{
    public class StudioIntegraMigrate
    {
        private SqlMigrate _destMigrate, _sourceMigrate;

        private void InitDbConnection(string compactConn, string sqlserverConn, string migrateMode)
        {
            SqlCeConnection connCompact = new SqlCeConnection(compactConn);
            connCompact.Open();
            SqlConnection connSqlserver = new SqlConnection(sqlserverConn);
            try { connSqlserver.Open(); }
            catch { connCompact.Close(); throw; }

            if (migrateMode == "0")
            {
                _destMigrate = new ServerMigrate(connSqlserver);
                _sourceMigrate = new CompactMigrate(connCompact);
            }
            else
            {
                _sourceMigrate = new ServerMigrate(connSqlserver);
                _destMigrate = new CompactMigrate(connCompact);
            }
        }

        public void Run(string compactConn, string sqlServerConn, string cfUser, string migrateMode)
        {
            Run(compactConn, sqlServerConn, cfUser, migrateMode, true);
        }

        public void Run(string compactConn, string sqlServerConn, string cfUser, string migrateMode, bool transactionOn)
        {
            try
            {

                InitDbConnection(compactConn, sqlServerConn, migrateMode);

                if (transactionOn) { _destMigrate.Transaction = _destMigrate.Connection.BeginTransaction(); }

                //Tabelas MST.
                MigrateTables(_destMigrate.GetMasterTable(), cfUser);
                //Tabelas DET.
                MigrateTables(_destMigrate.GetDetailTable(), cfUser);

                if (_destMigrate.Transaction != null)
                {
                    _destMigrate.Transaction.Commit();
                    _destMigrate.Transaction.Dispose();
                }
            }
            catch
            {
                if (_destMigrate != null && _destMigrate.Transaction != null)
                {
                    _destMigrate.Transaction.Rollback();
                    _destMigrate.Transaction.Dispose();
                }
                throw;
            }
            finally
            {
                if (_destMigrate != null) { _destMigrate.Terminate(); }
                if (_sourceMigrate != null) { _sourceMigrate.Terminate(); }
            }
        }

        private void MigrateTables(DataTable dt, string cfUser)
        {
            string tableName;
            foreach (DataRow dr in dt.Rows)
            {
                tableName = dr[0].ToString();
                MigrateTable(tableName, cfUser);
            }
        }

        private void MigrateTable(string tableName, string cfUser)
        {
            string cmdText = string.Format("SELECT * FROM {0} {1}", tableName, this.GetWhereCondition(tableName, cfUser));
            DataTable dtSource = _sourceMigrate.GetData(cmdText);
            foreach (DataRow dr in dtSource.Rows)
            {
                if (NecessaryMigrate(tableName, dr)) { MigrateExecute(tableName, dr); }
            }
        }

        private bool NecessaryMigrate(string tableName, DataRow drSource)
        {
            string where = "";
            object fieldValue;
            bool server = _destMigrate.GetType() == typeof(ServerMigrate);
            DbCommand cmdChecked;

            if (server)
            { cmdChecked = new SqlCommand(); }
            else
            { cmdChecked = new SqlCeCommand(); }

            foreach (DataColumn dc in drSource.Table.Columns)
            {
                if (dc.DataType.FullName != "System.Byte[]")
                {
                    if (where != "") { where += " AND "; }

                    if (drSource.IsNull(dc.ColumnName))
                    { where += string.Format("{0} is null", dc.Caption); }
                    else
                    { where += string.Format("{0}=@{0}", dc.Caption); }

                    //Tratamento para valor boolean.
                    if (dc.DataType.FullName == "System.Boolean")
                    {
                        fieldValue = drSource[dc.ColumnName].ToString().ToLower() == "true" ? 1 : 0;
                    }
                    else
                    {
                        fieldValue = drSource[dc.ColumnName];
                    }

                    if (server)
                    {
                        ((SqlCommand)cmdChecked).Parameters.AddWithValue("@" + dc.Caption, fieldValue);
                    }
                    else
                    {
                        ((SqlCeCommand)cmdChecked).Parameters.AddWithValue("@" + dc.Caption, fieldValue);
                    }
                }
            }
            cmdChecked.CommandText = string.Format("SELECT * FROM {0} WHERE {1}", tableName, where);
            DataTable dt = _destMigrate.GetData(cmdChecked);

            return dt.Rows.Count == 0;
        }

        private void MigrateExecute(string tableName, DataRow drSource)
        {
            string fields = "";
            string values = "";

            DbCommand cmdInsert;
            bool server = _destMigrate.GetType() == typeof(ServerMigrate);
            if (server)
            { cmdInsert = new SqlCommand(); }
            else
            { cmdInsert = new SqlCeCommand(); }

            foreach (DataColumn dc in drSource.Table.Columns)
            {
                if (fields != "")
                {
                    fields += ",";
                    values += ",";
                }
                fields += dc.Caption;
                values += "@" + dc.Caption;
                if (server)
                {
                    ((SqlCommand)cmdInsert).Parameters.AddWithValue("@" + dc.Caption, drSource[dc.ColumnName]);
                }
                else
                {
                    ((SqlCeCommand)cmdInsert).Parameters.AddWithValue("@" + dc.Caption, drSource[dc.ColumnName]);
                }
            }
            cmdInsert.CommandText = String.Format("INSERT INTO {0} ({1}) VALUES ({2})", tableName, fields, values);
            try
            {
                _destMigrate.ExecuteCmd(cmdInsert);
            }
            catch { }
        }

        private string ComposeTemplateCheckMigrate(DataTable dtSource)
        {
            string condition = "";
            foreach (DataColumn dc in dtSource.Columns)
            {
                if (dc.DataType.FullName != "System.Byte[]")
                {
                    if (condition != "") { condition += " AND "; }
                    condition += string.Format("{0} = <<{0}>>", dc.Caption);
                }
            }
            return condition;
        }

        /// <summary>
        /// Pegar o valor do filtro usado na migração dos dados.
        /// </summary>
        /// <returns>Retorna string vazia se não encontrou a tabela.</returns>
        private string GetWhereCondition(string tableName, string cf)
        {
            string where = string.Empty;
            XmlDocument doc = new XmlDocument();
            string fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MigrateConf.xml");
            doc.Load(fileName);
            XmlNode node = doc.SelectSingleNode(string.Format("//migrateConf//filter[@tableName='{0}']", tableName.ToLower()));
            if (node != null)
            {
                where = string.Format(" WHERE {0} = '{1}'", node.Attributes["fieldName"].Value, (cf ?? string.Empty).Replace("'", "''"));
            }
            doc = null;
            return where;
        }

        ~StudioIntegraMigrate()
        {
            if (_destMigrate != null) { _destMigrate.Terminate(); }
            if (_sourceMigrate != null) { _sourceMigrate.Terminate(); }
        }
    }
}
