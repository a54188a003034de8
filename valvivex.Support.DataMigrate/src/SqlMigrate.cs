using System.Data.Common;
using System.Data;

namespace valvivex.Support.DataMigrate
{
    abstract class SqlMigrate
    {
        private DbConnection _connection;
        private DbTransaction _transaction;

        public SqlMigrate(DbConnection connection)
        {
            _connection = connection;
        }

        public DbConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }
        public DbTransaction Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        public virtual DataTable GetMasterTable()
        { return null; }

        public virtual DataTable GetDetailTable()
        { return null; }

        public virtual DataTable GetData(string cmdText)
        { return null; }

        public virtual DataTable GetData(DbCommand command)
        { return null; }

        public virtual int ExecuteCmd(string cmdText)
        { return 0; }

        public virtual int ExecuteCmd(DbCommand command)
        { return 0; }

        public void Terminate()
        {
            if (_connection != null && _connection.State == ConnectionState.Open)
            {
                try
                {
                    _connection.Close();
                }
                catch { }
                _connection = null;
            }
        }
    }
}
