/*
 * Implements ICertificateManager over the Windows X509 stores and over the certificates embedded
 * in this library's assembly. Store operations open a fresh X509Store on each call.
 * AddCertificates, IsInstalled and RemoveCertificate log failures through Logger.Current instead
 * of throwing, while GetCertificate wraps any failure in CertificatoNonTrovatoException.
 * Validation is handed to the ICertificateValidation implementation that ObjectFactory picks at
 * construction.
 */
using System;
using System.Reflection;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using valvivex.Addons.Certificates.Exceptions;
using valvivex.Addons.Certificates.Loggers;

namespace valvivex.Addons.Certificates
{
    internal class CertificateManager : ICertificateManager
    {
        private readonly ICertificateValidation validator;

        /// <summary>
        /// Inizializza una nuova istanza della Classe CertificateManager.
        /// </summary>
        public CertificateManager()
        {
            // ObjectFactory returns the last implementation it finds in its assembly search order,
            // or null if there is none.
            validator = ObjectFactory.Create<ICertificateValidation>();
        }

        /// <summary>
        /// Add Certificates
        /// </summary>
        public void AddCertificates(StoreName storeName, StoreLocation storeLocation, params X509Certificate2[] certificates)
        {
            try
            {
                foreach (X509Certificate2 certificate in certificates)
                {
                    // Each certificate opens and closes its own store. An exception stops the loop
                    // and is only logged, so certificates added before it stay installed and the
                    // rest are skipped.
                    using (X509Store store = new X509Store(storeName, storeLocation))
                    {
                        store.Open(OpenFlags.ReadWrite);
                        store.Add(certificate);
                        store.Close();
                    }
                    Logger.Current.Info("Installed Certificate Autority with name: " + certificate.Subject);
                }
            }
            catch (Exception exception)
            {
                Logger.Current.Error(exception);
            }
        }

        /// <summary>
        /// Restituisce il certificato
        /// </summary>
        public X509Certificate2 GetCertificate(string resourceName, string password = null)
        {
            try
            {
                var assembly = typeof(Storage).Assembly;
                SecureString securePwd = null;

                // Blank or whitespace passwords count as no password, so the password-less
                // constructor is used.
                if (!string.IsNullOrWhiteSpace(password))
                {
                    securePwd = new SecureString();

                    foreach (var character in password)
                    {
                        securePwd.AppendChar(character);
                    }
                }

                // The resource is read from this library's assembly. An unknown name yields a null
                // stream, and the exception raised on reading Length is caught below and
                // rewrapped.
                using (var embeddedWebCertificate = assembly.GetManifestResourceStream(resourceName))
                {
                    var certificateData = new byte[embeddedWebCertificate.Length];

                    // Copies the stream byte by byte into an array sized from the stream's
                    // reported Length.
                    for (int i = 0; i < embeddedWebCertificate.Length; i++)
                    {
                        certificateData[i] = (byte)embeddedWebCertificate.ReadByte();
                    }

                    var cert = securePwd != null
                        ? new X509Certificate2(certificateData, securePwd)
                        : new X509Certificate2(certificateData);

                    Logger.Current.Info("GetCertificate " + resourceName + " with CommonName: " + cert.SubjectName.Name);
                    return cert;
                }
            }
            catch (Exception ex)
            {
                // Every failure in the try block, whether a missing resource or a wrong password,
                // surfaces as CertificatoNonTrovatoException with the original exception as the
                // inner one.
                throw new CertificatoNonTrovatoException($"Il certifcato {resourceName}" +
                                                         $" non trovato", ex);
            }
        }

        /// <summary>
        /// Verifica se il certificato è installato
        /// </summary>
        public bool IsInstalled(StoreName storeName, StoreLocation storeLocation, X509Certificate2 certificate)
        {
            var store = new X509Store(storeName, storeLocation);

            try
            {
                store.Open(OpenFlags.ReadOnly);
                // Matches on subject distinguished name only, with validOnly true. A certificate
                // with the same subject that fails chain validation therefore counts as not
                // installed.
                var certificatesfound = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, certificate.Subject, true);
                Logger.Current.Info("IsInstalled Certificate Autority with name: " + certificate.Subject);
                return certificatesfound.Count > 0;
            }
            catch (Exception exception)
            {
                Logger.Current.Error(exception);
                return false;
            }

            finally
            {
                // Runs on every path, including the returns from both try and catch.
                store.Close();
            }
        }

        /// <summary>
        /// Validate Certificate
        /// </summary>
        public bool IsValid(X509Certificate2 certificate)
        {
            return validator.IsValid(certificate);
        }

        /// <summary>
        /// Remove Certificate
        /// </summary>
        public void RemoveCertificate(StoreName storeName, StoreLocation storeLocation, X509FindType type, string name)
        {
            try
            {
                using (var store = new X509Store(storeName, storeLocation))
                {
                    store.Open(OpenFlags.ReadWrite);
                    // Removes every certificate matching the find type and value, valid or not;
                    // errors are logged and swallowed.
                    var certCollection = store.Certificates.Find(type, name, false);
                    store.RemoveRange(certCollection);
                    store.Close();
                }
            }
            catch (Exception exception)
            {
                Logger.Current.Error(exception);
            }
        }
    }
}
