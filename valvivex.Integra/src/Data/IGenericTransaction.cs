/*
 * Has the same two members as DAL.IGenericTransaction but is declared separately, so the two are
 * not interchangeable.
 */
using System.Data;

namespace valvivex.Integra.Data
{
    public interface IGenericTransaction
    {
        void BeginTransaction();
        IDbTransaction GetTransaction();
    }
}
