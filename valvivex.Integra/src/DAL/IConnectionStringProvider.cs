/*
 * Contract that yields a connection string for an application code.
 */
namespace valvivex.Integra.DAL
{
    public interface IConnectionStringProvider
    {
        string GetCartellaConnectionString(string applicationCode);
    }
}
