/*
 * Loads a list of T from a JSON file embedded as a manifest resource in this library's assembly.
 * The resource name is the assembly name, a dot, the given name, and ".json". Get builds a
 * throwaway Catalog and either returns the deserialized items or throws
 * CatalogoNonTrovatoException.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using valvivex.Addons.Certificates.Exceptions;
using Newtonsoft.Json;

namespace valvivex.Addons.Certificates
{
    public class Catalog<T>
    {
        private IEnumerable<T> Items { get; set; }

        private Catalog(Assembly assembly, string nome)
        {
            var assemblyName = assembly.GetName().Name;
            var json = "";

            // GetManifestResourceStream returns null for an unknown name, so json stays empty and
            // Items stays null.
            using (var stream = assembly.GetManifestResourceStream(assemblyName + "." + nome + ".json"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        json = reader.ReadToEnd();
                    }
                }
            }

            if (!string.IsNullOrEmpty(json))
            {
                Items = JsonConvert.DeserializeObject<IEnumerable<T>>(json);
            }
        }

        public static IEnumerable<T> Get(string nome)
        {
            var catalog = new Catalog<T>(typeof(Catalog<T>).Assembly, nome);

            // A missing resource, an empty file or a JSON null all leave Items null and end here.
            if (catalog?.Items == null)
            {
                throw new CatalogoNonTrovatoException();
            }

            return catalog.Items;
        }
    }
}
