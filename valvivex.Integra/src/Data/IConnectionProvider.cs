/*
 * Declares a factory that returns an IDbConnection for the connection string it is given.
 */
using System.Data;

namespace valvivex.Integra.Data
{
    public interface IConnectionProvider
    {
        IDbConnection GetConnection(string connectionString);
    }
}
