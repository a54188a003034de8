/*
 * Both queries return null for any patient, date range, top or important value. Callers must
 * therefore handle a null AttoClinicoCollection rather than an empty one, and the arguments have
 * no effect on the result.
 */
using System;

using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.AttiClinici;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.AttiClinici.PatientSummary;

namespace valvivex.Integra.DAL.DFD.DALC {
    internal partial class DiarioClinicoDALC : DALCBase {

        internal AttoClinicoCollection GetEsitoEsamiDiLaboratorio(string codePaziente, DateTime dataInizio, DateTime dataFine, int? top, bool important) {
            return null;
        }

        internal AttoClinicoCollection GetAccertamentiDiagnostici(string codePaziente, DateTime dataInizio, DateTime dataFine, int? top, bool important) {
            return null;
        }

    }
}
