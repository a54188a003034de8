using valvivex.Integra.Model;

namespace valvivex.Integra.DAL.DFD.DALC
{
    class AgendaDALC : DALCBase
    {
    }
}
