/*
 * Fluent setup shared by signer and verifier; each method stores a certificate or document and
 * returns T so calls can chain.
 */
using System.Security.Cryptography.X509Certificates;

namespace valvivex.SignatureUtilities.CAdES
{
    public interface ICades<T> where T : class
    {
        T WithCertificate(X509Certificate2 certificate);

        T WithCertificate(string fileName, string password, X509KeyStorageFlags keyStorageFlags);

        T WithCertificate(string distiguishedName);

        T Document(string fileName);

        T Document(System.IO.Stream stream);

        T Document(byte[] data);
    }
}
