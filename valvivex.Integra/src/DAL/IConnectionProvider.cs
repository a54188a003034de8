/*
 * Contract that turns a connection string into an IDbConnection.
 */
using System.Data;

namespace valvivex.Integra.DAL
{
    public interface IConnectionProvider
    {
        IDbConnection GetConnection(string connectionString);
    }
}
