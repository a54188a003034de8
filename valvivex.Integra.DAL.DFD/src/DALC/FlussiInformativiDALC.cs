using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Classe che espone i metodi per gestire i Flussi Informativi dell'Integra
    /// </summary>
    public partial class FlussiInformativiDALC : DALCBase
    {
    }
}
