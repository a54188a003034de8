using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.DAL.DFD.DALC {
  partial class AnagraficaDALC {
    internal PazientiCollection GetDatiAnagraficiPazienti(Medico medico) {
      return GetPazienti(medico);
    }

    // L'archivio non registra il codice Life del paziente: la ricerca prosegue per codice fiscale e per nominativo.
    internal Paziente GetPazienteByLifeCode(string lifePatientUid) {
      return null;
    }
  }
}
