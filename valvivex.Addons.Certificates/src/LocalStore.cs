/*
 * Static helpers that search and update a Windows X509 store chosen by name and location. Each
 * read opens the store read-only, filters its certificates and closes it. On any exception it logs
 * through Logger.Current and returns what it has, either null or a possibly partial list, rather
 * than throwing. The async variants only move the synchronous search onto the thread pool, and
 * AddCertificate is the one method that lets exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using valvivex.Addons.Certificates.Loggers;
using System.Threading.Tasks;

namespace valvivex.Addons.Certificates
{
    public static class LocalStore
    {
        /// <summary>
        /// Returns the first match from Find with validOnly false, so expired or untrusted
        /// certificates are returned too; returns null when nothing matches.
        /// </summary>
        public static X509Certificate2 GetCertificate(StoreName name, StoreLocation location, X509FindType findType, object value)
        {
            X509Store certStore = null;
            X509Certificate2 cert = null;
            var storeOpened = false;

            try
            {
                certStore = new X509Store(name, location);
                certStore.Open(OpenFlags.ReadOnly);
                storeOpened = true;
                var certCollection = certStore.Certificates.Find(findType, value, false);

                if (certCollection.Count > 0)
                {
                    cert = certCollection[0];
                }

                certStore.Close();

            }
            catch (Exception ex)
            {
                // If the constructor threw, certStore is still null, and storeOpened keeps the
                // catch from calling Close on it.
                if (storeOpened)
                {
                    certStore.Close();
                }

                Logger.Current.Error(ex);
            }

            return cert;
        }

        /// <summary>
        /// Unlike the overload above, every match is checked against the key usage, and the last
        /// one that passes is kept rather than the first.
        /// </summary>
        public static X509Certificate2 GetCertificate(StoreName name, StoreLocation location, X509FindType findType, X509KeyUsageFlags scope, object value)
        {
            X509Store certStore = null;
            X509Certificate2 cert = null;
            var storeOpened = false;

            try
            {
                certStore = new X509Store(name, location);
                certStore.Open(OpenFlags.ReadOnly);
                storeOpened = true;

                foreach (var elementoCurrent in certStore.Certificates.Find(findType, value, false))
                {
                    if (KeyUsageHasUsage(elementoCurrent, scope))
                    {
                        cert = elementoCurrent;
                    }
                }

                certStore.Close();

            }
            catch (Exception ex)
            {
                if (storeOpened)
                {
                    certStore.Close();
                }

                Logger.Current.Error(ex);
            }

            return cert;
        }

        /// <summary>
        /// Determina se Verifica il tipo di utilizzo del certificato
        /// </summary>
        public static bool KeyUsageHasUsage(X509Certificate2 cert, X509KeyUsageFlags flag)
        {
            // Certificates before version 3 carry no extensions, so they are accepted for any
            // usage.
            if (cert.Version < 3)
            {
                return true;
            }

            var x509Extensions = cert.Extensions.OfType<X509KeyUsageExtension>().ToList();

            if (!x509Extensions.Any())
            {
                // Without a key usage extension, every flag is accepted except CrlSign or
                // KeyCertSign passed on its own. CrlSign and KeyCertSign combined still passes,
                // because that value equals neither of them.
                return flag != X509KeyUsageFlags.CrlSign && flag != X509KeyUsageFlags.KeyCertSign;
            }

            var keyUsage = x509Extensions[0];
            // Returns true if any requested bit is set. Example: with usages DigitalSignature and
            // KeyEncipherment, asking for KeyEncipherment or DataEncipherment gives a non-zero
            // AND, so the result is true. Only the first key usage extension is read.
            return (keyUsage.KeyUsages & flag) > 0;
        }

        public static IList<X509Certificate2> GetCertificates(StoreName name, StoreLocation location, string issuer = "")
        {
            X509Store certStore = null;
            var certificatesFounds = new List<X509Certificate2>();

            try
            {
                certStore = new X509Store(name, location);
                certStore.Open(OpenFlags.ReadOnly);

                foreach (var certificate in certStore.Certificates)
                {
                    // Issuer uses an ordinal, case-sensitive substring test; a null or empty
                    // issuer returns every certificate in the store.
                    if (string.IsNullOrEmpty(issuer) || certificate.Issuer.Contains(issuer))
                    {
                        certificatesFounds.Add(certificate);
                    }
                }

                certStore.Close();
            }
            catch (Exception ex)
            {
                Logger.Current.Error(ex);
                // certStore is null if the constructor threw, hence the null-conditional Close.
                certStore?.Close();
            }

            return certificatesFounds;
        }

        public static async Task<IList<X509Certificate2>> GetCertificatesAsync(StoreName name, StoreLocation location, string issuer = "")
        {
            return await Task.Run( () => GetCertificates(name, location, issuer));
        }

        public static async Task<IList<X509Certificate2>> GetUserCertificatesAsync(StoreName name, StoreLocation location, string fiscalCode, string issuer = "")
        {
            return await Task.Run(() => GetUserCertificates(name, location, fiscalCode, issuer));
        }

        public static IList<X509Certificate2> GetUserCertificates(StoreName name, StoreLocation location, string fiscalCode, string issuer = "")
        {
            X509Store certStore = null;
            var certificatesFounds = new List<X509Certificate2>();

            try
            {
                certStore = new X509Store(name, location);
                certStore.Open(OpenFlags.ReadOnly);

                foreach (var certificate in certStore.Certificates)
                {
                    if (string.IsNullOrEmpty(issuer) || certificate.Issuer.Contains(issuer))
                    {
                        // Both tests must pass: the issuer substring as in GetCertificates, then
                        // the fiscal code as a case-sensitive substring of Subject.
                        if (certificate.Subject.Contains(fiscalCode))
                        {
                            certificatesFounds.Add(certificate);
                        }
                    }
                }

                certStore.Close();
            }
            catch (Exception ex)
            {
                Logger.Current.Error(ex);
                certStore?.Close();
            }

            return certificatesFounds;
        }

        public static void AddCertificate(StoreName storeName, StoreLocation storeLocation, X509Certificate2 certificate)
        {
            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadWrite);
            // There is no try or logging here, so failures to open the store or add the
            // certificate propagate to the caller.
            store.Add(certificate);
            store.Close();
        }
    }
}
