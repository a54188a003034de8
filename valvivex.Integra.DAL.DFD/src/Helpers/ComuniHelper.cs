using System.Text;
using valvivex.Integra.DAL.DFD;
using valvivex.Integra.Model.CustomTypes;
using DFDDB_core;

namespace valvivex.Integra.DAL.Helpers
{
    /// <summary>
    /// Ricerche dei comuni nella tab_comuni dell'archivio
    /// </summary>
    public static class ComuniHelper
    {
        // Lettere che sostituiscono le cifre 0-9 nel codice fiscale in caso di omocodia
        private const string Omocodia = "LMNPQRSTUV";

        /// <summary>
        /// Comune di nascita dal codice catastale del codice fiscale (caratteri 12-15); null se non trovato
        /// </summary>
        public static Comune GetComuneDaCodiceFiscale(string codiceFiscale)
        {
            if (codiceFiscale == null || codiceFiscale.Length < 15)
                return null;

            StringBuilder codiceCatastale = new StringBuilder(codiceFiscale.Substring(11, 4).ToUpper());
            for (int i = 1; i < 4; i++)
            {
                int cifra = Omocodia.IndexOf(codiceCatastale[i]);
                if (cifra >= 0)
                    codiceCatastale[i] = (char)('0' + cifra);
            }

            Record_tab_comuni r = new Record_tab_comuni();
            r.search(ref Utils.oGB.MyDB, "", codiceCatastale.ToString(), "", "", "", false);
            return r.rc == "OK" ? new Comune(r.istat, r.nome, r.provincia) : null;
        }
    }
}
