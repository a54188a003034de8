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
    /// Senza cartella esplicita si usa ApplicationData/VALVIVEX/CareMap dell'utente.
    /// </summary>
    public class CredentialsDataAccess : ICredentialsDataAccess
    {
        private readonly string folder;

        public CredentialsDataAccess()
        {
        }

        public CredentialsDataAccess(string folder)
        {
            this.folder = folder;
        }

        private string Folder => folder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VALVIVEX", "CareMap");

        public void Save(Credentials credential)
        {
            if (credential == null)
                throw new ArgumentNullException(nameof(credential));
            var codiceFiscale = Key(credential.CodiceFiscale);
            if (codiceFiscale.Length == 0 || !codiceFiscale.All(char.IsLetterOrDigit))
                throw new ArgumentException("Codice fiscale non valido", nameof(credential));

            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, codiceFiscale + ".json"), JsonConvert.SerializeObject(credential));
        }

        public Credentials Get(string codiceFiscale)
        {
            var key = Key(codiceFiscale);
            if (key.Length == 0 || !key.All(char.IsLetterOrDigit))
                return null;
            var path = Path.Combine(Folder, key + ".json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<Credentials>(File.ReadAllText(path)) : null;
        }

        private static string Key(string codiceFiscale)
        {
            return (codiceFiscale ?? "").Trim().ToUpper(CultureInfo.InvariantCulture);
        }
    }
}
