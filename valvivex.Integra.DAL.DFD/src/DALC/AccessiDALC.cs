using valvivex.Integra.Model;
using valvivex.Integra.DAL;
using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.DAL.DFD.DALC
{
    public partial class AccessiDALC : DALCBase
    {
    }
}
