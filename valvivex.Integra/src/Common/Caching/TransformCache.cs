/*
 * Keeps compiled XSLT transforms in one process-wide, thread-safe map.
 * AppController.PreloadTransform fills it under each file's name without its extension, and
 * callers read entries back by that name.
 */
using System.Collections.Concurrent;
using System.Xml.Xsl;

namespace valvivex.Integra.Common.Caching
{
    /// <summary>
    /// The compiled XSLT transforms, by name.
    /// </summary>
    public static class TransformCache
    {
        private static readonly ConcurrentDictionary<string, XslCompiledTransform> _transforms = new ConcurrentDictionary<string, XslCompiledTransform>();

        public static void Add(string name, XslCompiledTransform transform)
        {
            // Assigning through the indexer replaces any transform already stored under the name,
            // so the last add wins.
            _transforms[name] = transform;
        }

        public static XslCompiledTransform Get(string name)
        {
            XslCompiledTransform transform;
            // A name that was never added leaves transform null, and Get returns that null.
            _transforms.TryGetValue(name, out transform);
            return transform;
        }
    }
}
