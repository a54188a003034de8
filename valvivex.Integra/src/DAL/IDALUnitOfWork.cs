/*
 * Joins unit-of-work, connection, transaction and command contracts into one interface.
 */
namespace valvivex.Integra.DAL
{
    public interface IDALUnitOfWork : Data.IUnitOfWork, IConnectionProvider, IGenericTransaction, Data.ICommandExecute { }
}
