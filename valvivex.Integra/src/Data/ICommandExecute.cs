/*
 * Declares ADO.NET command execution. Each call carries its own SQL text, connection string and
 * parameter list, and the overloads differ only in how row counts are handled.
 */
using System.Collections.Generic;
using System.Data;

namespace valvivex.Integra.Data
{
    public interface ICommandExecute
    {
        void ExecuteNonQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters);
        void ExecuteNonQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters, int numberOfRows);
        /// <summary>
        /// The out overload reports the affected-row count, while the numberOfRows overload instead
        /// takes a count as input.
        /// </summary>
        void ExecuteNonQuery(string commandText, string connectionString, IList<IDbDataParameter> parameters, out int affectedRows);
        IDataReader ExecuteReader(string commandText, string connectionString, IList<IDbDataParameter> parameters);
        object ExecuteScalar(string commandText, string connectionString, IList<IDbDataParameter> parameters);
    }
}
