/*
 * Runs SQL commands through pooled connections and can wrap them in a transaction.
 * BeginTransaction only sets a flag. The real transaction opens when the next command calls
 * GetConnection and then GetTransaction, so it is bound to that command's connection. When a
 * command fails, the stored transaction is rolled back, the error is logged and the exception is
 * thrown again. Commit, or Dispose, commits whatever transaction is still open. Dispose then
 * closes the pool. The usual order is BeginTransaction, the commands, then Commit or Dispose.
 */
using System;
using valvivex.Integra.Data;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.DAL.Linq;
using valvivex.Integra.Exceptions;
using valvivex.Integra.Model.Windows;
using valvivex.Integra.Model.Windows.DAL;
using System.Collections.Generic;
using System.Linq;
using valvivex.Addons.Location;
using System.Data;
using System.Data.OleDb;

namespace valvivex.Integra.DAL
{
    /// <summary>
    /// Holds one connection reference, one transaction and a pending-begin flag. Every command call
    /// overwrites the connection reference with the pool's connection for the string it was given.
    /// </summary>
    public class DALUnitOfWork : IDALUnitOfWork
    {
        #region Read

        #region ------------- Attributes -----------------------

        /// <summary>
        /// Because the field is ThreadStatic, each thread starts with its own null value.
        /// </summary>
        [ThreadStatic]
        private static IDALUnitOfWork instance = null;
        /// <summary>
        /// Shared by all threads, although each thread only ever creates its own instance.
        /// </summary>
        private static readonly object locker = new object();

        #endregion ------------- Attributes -----------------------

        #region ------------- Properties -----------------------

        /// <summary>
        /// Created once per thread, with its own pool of OleDbConnection, so two threads never share
        /// the stored connection, transaction and flag.
        /// </summary>
        public static IDALUnitOfWork Current
        {
            get
            {
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            // Uses beginTransaction false, so commands run without a transaction
                            // until BeginTransaction is called.
                            instance = new DALUnitOfWork(new ConnectionPool<OleDbConnection>());
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// These three properties return the calling thread's instance under different interfaces, so
        /// on one thread they share one connection and one transaction.
        /// </summary>
        public static IConnectionProvider ConnectionProvider
        {
            get
            {
                return Current;
            }
        }

        public static IGenericTransaction CurrentTransaction
        {
            get
            {
                return Current;
            }
        }

        public static Data.ICommandExecute CommandExecute
        {
            get
            {
                return Current;
            }
        }

        #endregion ------------- Properties -----------------------

        #region ------------- Constructor -----------------------

        /// <summary>
        /// Leaves the pool null, which Dispose checks before closing the pool.
        /// </summary>
        public DALUnitOfWork()
            : this(null) { }

        public DALUnitOfWork(ConnectionPool connectionPool)
            : this(connectionPool, false) { }

        /// <summary>
        /// Passing true means the first command after a connection is fetched opens a transaction.
        /// </summary>
        public DALUnitOfWork(ConnectionPool connectionPool, bool beginTransaction)
        {
            _connectionPool = connectionPool;
            _beginTransaction = beginTransaction;
        }

        #endregion ------------- Constructor -----------------------

        #region ------------- Methods -----------------------

        private IDbTransaction _transaction;
        private bool _beginTransaction;
        /// <summary>
        /// GetTransaction starts a transaction on this connection, so the connection string of the
        /// latest command decides where the transaction lives.
        /// </summary>
        private IDbConnection _connection;
        private ConnectionPool _connectionPool;

        /// <summary>
        /// Every command method calls this first so that GetTransaction has a connection to begin
        /// on.
        /// </summary>
        public IDbConnection GetConnection(string connectionString)
        {
            _connection = _connectionPool.GetConnection(connectionString);
            return _connection;
        }

        /// <summary>
        /// The flag is cleared before beginning, so one BeginTransaction yields one transaction.
        /// Example: BeginTransaction, then two ExecuteNonQuery calls. The first call begins
        /// transaction T, the second gets T back, and both run in T until Commit. If the flag is
        /// set while no connection exists yet, it stays set until one does.
        /// </summary>
        public IDbTransaction GetTransaction()
        {
            if (_beginTransaction && _connection != null)
            {
                _beginTransaction = false;
                _transaction = _connection.BeginTransaction();
            }

            return _transaction;
        }

        #endregion ------------- Methods -----------------------

        #endregion Read

        #region Write

        #region ------------- Methods -----------------------

        /// <summary>
        /// A transaction whose Connection is null, such as one already completed, is skipped.
        /// Setting the field to null afterwards lets the next BeginTransaction start a fresh
        /// transaction.
        /// </summary>
        public void Commit()
        {
            if (_transaction != null && _transaction.Connection != null)
            {
                _transaction.Commit();
                _transaction.Dispose();
                _transaction = null;
            }
        }

        /// <summary>
        /// Called only from the command failure handlers, which discard the whole transaction
        /// before the caller sees the error.
        /// </summary>
        private void Rollback()
        {
            if (_transaction != null && _transaction.Connection != null)
            {
                _transaction.Rollback();
                _transaction.Dispose();
                _transaction = null;
            }
        }

        #endregion ------------- Methods -----------------------

        #endregion Write

        #region IDisposable members

        /// <summary>
        /// Commits before closing the pool, so a unit of work disposed without a failed command
        /// keeps its changes.
        /// </summary>
        public void Dispose()
        {
            Commit();
            if (_connectionPool != null)
            {
                _connectionPool.CloseConnectionPool();
            }
        }

        #endregion

        #region IDALUnitOfWork members
        public void AppendDatabase<T>(string databaseName) where T : class
        {
            throw new NotImplementedException();
        }

        public void Flush()
        {
        }

        public IQueryable<T> Query<T>() where T : class
        {
            throw new NotImplementedException();
        }

        public void Remove<T>(T item) where T : class
        {
            throw new NotImplementedException();
        }

        public void Save<T>(T item) where T : class
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ICommandExecute members

        /// <summary>
        /// Reports the real row count through affectedRows and never checks it.
        /// </summary>
        public void ExecuteNonQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters, out int affectedRows)
        {
            if (string.IsNullOrEmpty(commandText))
            {
                // Empty or null text fails before any connection is fetched, so no rollback
                // happens.
                throw new DALException(DALException.ExceptionCode.INTDAL_02000);
            }

            try
            {
                using (IDbCommand command = GetConnection(connectionString).CreateCommand())
                {
                    command.CommandText = commandText;
                    // Must follow GetConnection so that a pending begin uses this command's
                    // connection.
                    command.Transaction = GetTransaction();

                    if (parameters != null)
                    {
                        foreach (IDbDataParameter parameter in parameters)
                        {
                            command.Parameters.Add(parameter);
                        }
                    }

                    affectedRows = command.ExecuteNonQuery();
                }
            }
            catch (IntegraException iEx)
            {
                Rollback();
                DalIntegraLogger.Current.Error(iEx.Message.ToString(), iEx);
                throw;
            }
            catch (Exception ex)
            {
                Rollback();
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new DALException(DALException.ExceptionCode.INTDAL_02010, ex.Message);
            }
        }

        /// <summary>
        /// A numberOfRows of 0 means at least one row must be affected; any other value must match
        /// exactly. Example: numberOfRows is 1 and an UPDATE touches 3 rows, so INTDAL_02020 is
        /// thrown with "3" and "1". Either catch handler then rolls back the transaction's earlier
        /// work.
        /// </summary>
        public void ExecuteNonQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters, int numberOfRows)
        {
            if (string.IsNullOrEmpty(commandText))
            {
                throw new DALException(DALException.ExceptionCode.INTDAL_02000);
            }

            try
            {
                using (IDbCommand command = GetConnection(connectionString).CreateCommand())
                {
                    command.CommandText = commandText;
                    command.Transaction = GetTransaction();

                    if (parameters != null)
                    {
                        foreach (IDbDataParameter parameter in parameters)
                        {
                            command.Parameters.Add(parameter);
                        }
                    }

                    if (numberOfRows == 0)
                    {
                        //the command executed will affect more than 0 rows
                        if (command.ExecuteNonQuery() == 0)
                        {
                            // The expected count is passed as ">0" because 0 here means "any
                            // positive number".
                            throw new DALException(DALException.ExceptionCode.INTDAL_02020, "0", ">0");
                        }
                    }
                    else
                    {
                        int affectedRows = command.ExecuteNonQuery();
                        if (affectedRows != numberOfRows)
                        {
                            throw new DALException(DALException.ExceptionCode.INTDAL_02020, affectedRows.ToString(), numberOfRows.ToString());
                        }
                    }
                }
            }
            catch (IntegraException iEx)
            {
                Rollback();
                DalIntegraLogger.Current.Error(iEx.Message.ToString(), iEx);
                throw;
            }
            catch (Exception ex)
            {
                Rollback();
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new DALException(DALException.ExceptionCode.INTDAL_02010, ex.Message);
            }
        }
        /// <summary>
        /// A statement affecting zero rows, or more than one, therefore throws and rolls back.
        /// </summary>
        public void ExecuteNonQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters)
        {
            // By default the number of affected rows is 1
            ExecuteNonQuery(commandText, connectionString, parameters, 1);
        }

        /// <summary>
        /// The command is not disposed and the reader is handed back open, so the caller must close
        /// it. Its connection stays busy until then. Every failure, including Integra exceptions,
        /// is wrapped in a DALException.
        /// </summary>
        public IDataReader ExecuteReader(string commandText, string connectionString, IList<IDbDataParameter> parameters)
        {
            if (string.IsNullOrEmpty(commandText))
            {
                throw new DALException(DALException.ExceptionCode.INTDAL_02000);
            }

            IDataReader reader = null;

            try
            {
                IDbCommand command = GetConnection(connectionString).CreateCommand();
                command.CommandText = commandText;
                command.Transaction = GetTransaction();

                if (parameters != null)
                {
                    foreach (IDbDataParameter parameter in parameters)
                    {
                        command.Parameters.Add(parameter);
                    }
                }
                
                // No CommandBehavior is given, so closing the reader leaves the pooled connection
                // open.
                reader = command.ExecuteReader();
            }
            catch (Exception ex)
            {
                Rollback();
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new DALException(DALException.ExceptionCode.INTDAL_02010, ex.Message);            }

            return reader;
        }

        /// <summary>
        /// Returns the first column of the first row. The command is disposed after the value is
        /// read, because the return sits inside the using block.
        /// </summary>
        public object ExecuteScalar(string commandText, string connectionString, IList<IDbDataParameter> parameters)
        {
            if (string.IsNullOrEmpty(commandText))
            {
                throw new DALException(DALException.ExceptionCode.INTDAL_02000);
            }

            try
            {
                using (IDbCommand command = GetConnection(connectionString).CreateCommand())
                {
                    command.CommandText = commandText;
                    command.Transaction = GetTransaction();

                    if (parameters != null)
                    {
                        foreach (IDbDataParameter parameter in parameters)
                        {
                            command.Parameters.Add(parameter);
                        }
                    }

                    return command.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                Rollback();
                DalIntegraLogger.Current.Error(ex.Message.ToString(), ex);
                throw new DALException(DALException.ExceptionCode.INTDAL_02010, ex.Message);
            }
        }

        #endregion

        #region IGenericTransaction members

        /// <summary>
        /// Opens nothing itself. The transaction starts at the next command's GetTransaction call,
        /// on the connection fetched for that command.
        /// </summary>
        public void BeginTransaction()
        {
            _beginTransaction = true;
        }

        #endregion
    }
}
