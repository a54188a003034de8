/*
 * Configuration backed by files. The chosen authentication and signing certificate subjects are
 * stored per codice fiscale as one Base64 line of UTF-8 text, in AUTH_ and SIGN_ files under the
 * user's roaming AppData folder. The port and application id come from app settings and assembly
 * metadata. Each file operation logs and swallows its exceptions, so callers get an empty or null
 * value instead of an error.
 */
using valvivex.CareMap.Core;
using valvivex.Logging;
using System;
using System.IO;
using System.Text;
using System.Configuration;
using System.Reflection;
using System.Xml.XPath;

namespace valvivex.CareMap.Proxy.Client
{
    public class FileConfiguration : IConfiguration
    {
        /// <summary>
        /// Expanded once per process. The trailing backslash lets Path.Combine simply append the
        /// file name.
        /// </summary>
        private static readonly string Path = Environment.ExpandEnvironmentVariables(@"%AppData%\VALVIVEX\CareMap\");

        public string GetAuthCertificate(string codiceFiscale)
        {
            return GetCertificate(codiceFiscale, GetAuthFileName(codiceFiscale));
        }
        public string GetSignCertificate(string codiceFiscale)
        {
            return GetCertificate(codiceFiscale, GetSignFileName(codiceFiscale));
        }
        public void SetSignCertificate(string codiceFiscale, string subjectName)
        {
            SetCertificate(subjectName, GetSignFileName(codiceFiscale));
        }
        public void SetAuthCertificate(string codiceFiscale, string subjectName)
        {
            SetCertificate(subjectName, GetAuthFileName(codiceFiscale));
        }
        private static string GetSignFileName(string codiceFiscale)
        {
            // For example, codice fiscale ABC gives SIGN_ABC.b64 in that folder.
            return System.IO.Path.Combine(Path, $"SIGN_{codiceFiscale}.b64");
        }
        private static string GetAuthFileName(string codiceFiscale)
        {
            return System.IO.Path.Combine(Path, $"AUTH_{codiceFiscale}.b64");
        }
        /// <summary>
        /// Reads and decodes the first line. A missing file is logged and gives "", an empty file
        /// gives null, and a reset file holding an empty line decodes to "". If the line is not
        /// valid Base64, the raw line is returned after logging.
        /// </summary>
        private string GetCertificate(string codiceFiscale, string fileName)
        {
            string subjectName = "";
            try
            {
                using (StreamReader reader = new StreamReader(fileName))
                {
                    if ((subjectName = reader.ReadLine()) != null)
                    {
                        byte[] subjectBytes = Convert.FromBase64String(subjectName);
                        subjectName = Encoding.UTF8.GetString(subjectBytes);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Current.Error(e, "GetCertificate Exception");
            }

            return subjectName;
        }
        private void SetCertificate(string subjectName, string fileName)
        {
            try
            {
                byte[] subjectBytes = System.Text.Encoding.UTF8.GetBytes(subjectName);
                // Verifico l'esistenza della directory di salvataggio, nel caso non ci sia la creo
                if (!Directory.Exists(Path))
                {
                    Directory.CreateDirectory(Path);
                }
                // Sostituisco il nuovo file al precedente.
                string subjB64 = Convert.ToBase64String(subjectBytes);
                // Passing false overwrites the file, so each save replaces the previous subject
                // instead of appending to it.
                using (StreamWriter writer = new StreamWriter(fileName, false))
                {
                    writer.WriteLine(subjB64);
                }
            }
            catch (Exception e)
            {
                Log.Current.Error(e, "SetCertificate Exception");
            }
        }
        /// <summary>
        /// Blanks matching files instead of deleting them, and matches by prefix. The default empty
        /// codice fiscale clears every AUTH_ and SIGN_ file, and "ABC" also clears AUTH_ABCD.
        /// </summary>
        public void ResetCertificate(string codiceFiscale = "")
        {
            try
            {
                if (Directory.Exists(Path))
                {
                    foreach (string fileElement in Directory.EnumerateFiles(Path))
                    {
                        var fileName = System.IO.Path.GetFileNameWithoutExtension(fileElement);
                        if (fileName.StartsWith($"AUTH_{codiceFiscale}") || fileName.StartsWith($"SIGN_{codiceFiscale}") )
                        {
                            using (StreamWriter writer = new StreamWriter(fileElement, false))
                            {
                                writer.WriteLine(string.Empty);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Current.Error(e, "ResetCertificate Exception");
            }
        }

        public int GetPort()
        {
            // A missing or non-integer Port setting falls back to 6565.
            return int.TryParse(ConfigurationManager.AppSettings["Port"], out int result) ? result : 6565;
        }

        public string GetApplicationId()
        {
            // Uses the assembly's GuidAttribute value, or the fixed fallback string when the
            // attribute is absent.
            var attr = Assembly.GetExecutingAssembly().GetAssemblyAttribute<System.Runtime.InteropServices.GuidAttribute>();
            return attr?.Value ?? "{11c9c418-b30b-4c50-a0bd-38372e9f4392}";
        }
    }
}
