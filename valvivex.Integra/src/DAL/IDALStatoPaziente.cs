/*
 * Declares one read that returns a patient's state data by patient code, from PatientSummary
 * unless another archive is named.
 */
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;

namespace valvivex.Integra.DAL
{
    public interface IDALStatoPaziente
    {
        AttoClinicoCollection GetStatoPaziente(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
    }
}
