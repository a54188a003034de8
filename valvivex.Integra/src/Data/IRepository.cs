/*
 * Declares save and remove for one class type, tied to the IUnitOfWork that the repository
 * exposes.
 */
using System.Linq.Expressions;

namespace valvivex.Integra.Data
{
    public interface IRepository<T> where T : class
    {
        IUnitOfWork UnitOfWork { get; }
        void Save(T item);
        void Remove(T item);
    }
}
