/*
 * Keeps one reusable connection per connection string, for any ADO.NET connection type with a
 * parameterless constructor. The non-generic base lets callers use the pool without naming that
 * type. Every request for a string returns the same shared object. CloseConnectionPool closes,
 * disposes and forgets all connections, and the next request then creates a new one.
 */
using System.Collections.Generic;
using System.Data;

namespace valvivex.Integra.DAL
{
    public abstract class ConnectionPool
    {
        public abstract IDbConnection GetConnection(string connectionString);

        public abstract void CloseConnectionPool();
    }

    /// <summary>
    /// Keeps one open connection per connection string; a closed one is opened again when asked for.
    /// </summary>
    public class ConnectionPool<T> : ConnectionPool where T : IDbConnection, new()
    {
        private readonly Dictionary<string, T> _connections = new Dictionary<string, T>();
        private readonly object _locker = new object();

        public override IDbConnection GetConnection(string connectionString)
        {
            lock (_locker)
            {
                T connection;
                if (!_connections.TryGetValue(connectionString, out connection))
                {
                    connection = new T();
                    connection.ConnectionString = connectionString;
                    _connections.Add(connectionString, connection);
                }

                // A connection that a caller closed is opened again here. One that is already open
                // is returned without calling Open.
                if (connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                }

                return connection;
            }
        }

        public override void CloseConnectionPool()
        {
            lock (_locker)
            {
                foreach (T connection in _connections.Values)
                {
                    connection.Close();
                    connection.Dispose();
                }

                _connections.Clear();
            }
        }
    }
}
