/*
 * Contract returning GetAnamnesiFamiliare results for a patient code as an AttoClinicoCollection.
 */
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Liste;

namespace valvivex.Integra.DAL
{
    public interface IDALAnamnesi
    {
        AttoClinicoCollection GetAnamnesiFamiliare(string codePaziente, TipoArchivioClinico ta = TipoArchivioClinico.Cartella);
    }
}
