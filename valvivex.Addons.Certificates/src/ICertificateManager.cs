/*
 * Contract for loading a certificate from an embedded resource by name, with an optional password,
 * and for checking, adding and removing certificates in a given X509 store and location.
 */
using System.Security.Cryptography.X509Certificates;

namespace valvivex.Addons.Certificates
{
    /// <summary>
    /// Carica i certificati incorporati e gestisce gli store X509.
    /// </summary>
    internal interface ICertificateManager
    {
        X509Certificate2 GetCertificate(string resourceName, string password = null);

        bool IsInstalled(StoreName storeName, StoreLocation storeLocation, X509Certificate2 certificate);

        void AddCertificates(StoreName storeName, StoreLocation storeLocation, params X509Certificate2[] certificates);

        bool IsValid(X509Certificate2 certificate);

        /// <summary>
        /// Removal selects certificates by an X509FindType search on name, not by instance.
        /// </summary>
        void RemoveCertificate(StoreName storeName, StoreLocation storeLocation, X509FindType type, string name);
    }
}
