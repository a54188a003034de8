using System.Security.Cryptography.X509Certificates;

namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Firma RSA (SHA-256, PKCS#1) del testo con la chiave privata del certificato, in Base64.
    /// </summary>
    public static class RSA
    {
        public static string Encrypt(X509Certificate2 certificate, string text)
        {
            return valvivex.Addons.Certificates.Cryptography.RsaCryptography.Sign(text, certificate);
        }
    }
}
