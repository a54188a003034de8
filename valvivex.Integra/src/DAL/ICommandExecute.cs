/*
 * Contract for running a command text against a connection string with a parameter list, either as
 * a non-query returning a bool, as a data reader, or as a single scalar object.
 */
using System.Collections.Generic;
using System.Data;

namespace valvivex.Integra.DAL
{
    public interface ICommandExecute
    {
        bool ExecuteNonQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters);
        bool ExecuteNonQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters, int numberOfRows);
        IDataReader ExecuteQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters);
        object ExecuteScalar(string commandText, string connectionString, IList<IDbDataParameter> parameters);
    }
}
