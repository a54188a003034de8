/*
 * Creates IUnitOfWork instances; each one is IDisposable, so the caller should dispose it.
 */
namespace valvivex.Integra.Data
{
    public interface IUnitOfWorkFactory
    {
        IUnitOfWork Create();
    }
}
