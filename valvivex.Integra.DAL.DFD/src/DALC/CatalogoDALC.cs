/*
 * Answers every prestazione existence check with true, whatever code and description are given.
 */
using valvivex.Integra.Model.Catalogo;

namespace valvivex.Integra.DAL.DFD.DALC {
  public class CatalogoDALC : DALCBase {

        public bool ExistPrestazione(string code, string description)
        {
        return true;
      }

  }
}
