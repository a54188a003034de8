// The embedded HSSignCertificate.pfx is a self-made placeholder (CN=HSSign placeholder), not the
// platform's signing certificate.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Certificato con chiave privata con cui si firmano le richieste REST.
    /// </summary>
    public static class HSSignCertificate
    {
        private const string ResourceName = "valvivex.CareMap.Presentation.Resources.HSSignCertificate.pfx";
        private const string Password = "placeholder";

        private static readonly Lazy<X509Certificate2> certificate = new Lazy<X509Certificate2>(() =>
        {
            using (var stream = typeof(HSSignCertificate).Assembly.GetManifestResourceStream(ResourceName))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return new X509Certificate2(memory.ToArray(), Password);
            }
        });

        public static X509Certificate2 Get()
        {
            return certificate.Value;
        }
    }
}
