/*
 * Contract with a single check taking a code and a description.
 */
namespace valvivex.Integra.DAL
{
    public interface IDALCatalogo
    {
        bool ExistPrestazione(string code, string description);
    }
}
