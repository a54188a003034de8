using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Classe che espone i metodi per gestire le prestazioni extra dell'Integra
    /// </summary>
    public partial class PrestazioniExtraDALC : DALCBase
    {
    }
}
