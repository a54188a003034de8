/*
 * Declares one write that stores a Prescrizione, in the PatientSummary archive unless another
 * TipoArchivioClinico is passed.
 */
using valvivex.Integra.Model.AttiClinici.Prescrizione;
using valvivex.Integra.Model.Soggetti;
using valvivex.Integra.Model.CustomTypes;

namespace valvivex.Integra.DAL
{
    public interface IDALPrescrizioni
    {
        void SavePrescrizione(Prescrizione prescrizione, TipoArchivioClinico ta = TipoArchivioClinico.PatientSummary);
    }
}
