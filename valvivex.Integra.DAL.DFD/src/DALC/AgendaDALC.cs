using valvivex.Integra.Model;

namespace valvivex.Integra.DAL.DFD.DALC
{
    partial class AgendaDALC : DALCBase
    {
    }
}
