using valvivex.CareMap.Presentation;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace valvivex.WebPortal
{
    /// <summary>
    /// Archivio delle credenziali: un file JSON per codice fiscale, &lt;cartella&gt;/&lt;CF&gt;.json.
    /// La cartella e' ApplicationData/VALVIVEX/CareMap dell'utente.
    /// </summary>
    public class CredentialsDataAccess : ICredentialsDataAccess
    {
        /// <summary>
        /// Riletta a ogni uso, per seguire l'utente corrente.
        /// </summary>
        private static string Folder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VALVIVEX", "CareMap");

        public void Save(Credentials credential)
        {
            if (credential == null)
                throw new ArgumentNullException(nameof(credential));
            var path = PathOf(credential.CodiceFiscale) ?? throw new ArgumentException("Codice fiscale non valido", nameof(credential));

            Directory.CreateDirectory(Folder);
            File.WriteAllText(path, JsonConvert.SerializeObject(credential));
        }

        public Credentials Get(string codiceFiscale)
        {
            var path = PathOf(codiceFiscale);
            return path != null && File.Exists(path) ? JsonConvert.DeserializeObject<Credentials>(File.ReadAllText(path)) : null;
        }

        /// <summary>
        /// File del codice fiscale (senza spazi, in maiuscolo); null se vuoto o non alfanumerico.
        /// </summary>
        private static string PathOf(string codiceFiscale)
        {
            var key = (codiceFiscale ?? "").Trim().ToUpper(CultureInfo.InvariantCulture);
            return key.Length > 0 && key.All(char.IsLetterOrDigit) ? Path.Combine(Folder, key + ".json") : null;
        }
    }
}
