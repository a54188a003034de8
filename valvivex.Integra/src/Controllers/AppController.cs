/*
 * Compiles the XSLT stylesheets from the Transforms folder beside the program into TransformCache.
 * The Dispatcher can call it through the route "App/PreloadTransform"; the data argument is not
 * read.
 */
using System;
using System.IO;
using System.Xml.Xsl;
using valvivex.Integra.Common;
using valvivex.Integra.Common.Caching;

namespace valvivex.Integra.Controllers
{
    /// <summary>
    /// Application-wide actions of the host.
    /// </summary>
    public class AppController
    {
        /// <summary>
        /// Compiles the XSLT files of the Transforms folder beside the program into the TransformCache.
        /// </summary>
        public void PreloadTransform(object data)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Transforms");
            // A missing folder is not an error: the method returns and loads nothing.
            if (!Directory.Exists(folder))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(folder))
            {
                // The extension is compared in lower case, so "report.XSLT" is loaded too.
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (extension != ".xsl" && extension != ".xslt")
                {
                    continue;
                }

                // A stylesheet that fails to load or compile is logged and skipped, so the other
                // files still load, and any transform cached earlier under that name stays.
                try
                {
                    var transform = new XslCompiledTransform();
                    transform.Load(file);
                    TransformCache.Add(Path.GetFileNameWithoutExtension(file), transform);
                }
                catch (Exception ex)
                {
                    IntegraLogger.Current.Error("Trasformazione non caricata: " + file, ex);
                }
            }
        }
    }
}
