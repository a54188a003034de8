/*
 * Declares starting a transaction and exposing it as an IDbTransaction; it is a distinct type from
 * Data.IGenericTransaction.
 */
using System.Data;

namespace valvivex.Integra.DAL
{
    public interface IGenericTransaction
    {
        void BeginTransaction();
        IDbTransaction GetTransaction();
    }
}
