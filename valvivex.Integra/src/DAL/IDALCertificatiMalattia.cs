/*
 * Contract that imports a list of CertificatoINPS objects, returning a bool plus summary and
 * detail messages through out parameters.
 */
using valvivex.Integra.Model.AttiClinici.CertificatiINPS;
using valvivex.Integra.Model.Liste;
using System.Collections.Generic;

namespace valvivex.Integra.DAL
{
    public interface IDALCertificatiMalattia
    {
        bool ImportaCertificatiINPS(List<CertificatoINPS> certificatiInps, out string msgAggRiepilogo, out string msgAggDettaglio);
    }
}
