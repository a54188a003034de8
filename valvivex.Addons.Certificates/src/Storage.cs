/*
 * Public entry point for getting certificates embedded in this library and for installing the
 * bundled certificate authorities. Each GetCertificate variant asks Configurations for a catalog
 * entry and builds the manifest resource name from the entry's Subsystem and Name. It then loads
 * the certificate through the ICertificateManager with the entry's password. The static
 * constructor wires the manager and Configurations together before any member runs, so both share
 * one manager instance.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using valvivex.Addons.Certificates.Loggers;

namespace valvivex.Addons.Certificates
{
    public static class Storage
    {
        internal static ICertificateManager CertificateManager { get; set; }
        internal static Configurations Configurations { get; set; }

        static Storage()
        {
            CertificateManager = ObjectFactory.Create<ICertificateManager>();
            Configurations = new Configurations(CertificateManager);
        }

        /// <summary>
        /// Restituisce il certificato filtrato anche per nome
        /// </summary>
        /// <param name="name">Nome certificato</param>
        public static X509Certificate2 GetCertificateFilterByName(string name, ScopeOfUse scope, BoundedContext context, Subsystem organization, EnvironmentType environment, bool isLegacy = false)
        {
            // SoftwareType.Unknown acts as a soft preference, narrowing the list only when some
            // entry is marked Unknown. The name is a case-insensitive prefix on entry names.
            var cert = Configurations.GetConfiguration(scope, context, organization, SoftwareType.Unknown, environment, isLegacy, name);
            var assembly = typeof(Storage).Assembly;
            // The folder comes from the entry's Subsystem, not from organization, so an entry
            // taken from the fallback catalog points at that catalog's folder. If no entry
            // matched, both parts are empty, the resource lookup fails and GetCertificate throws
            // CertificatoNonTrovatoException.
            var resourceName = $"{assembly.GetName().Name}.Storage.{cert?.Subsystem}.{cert?.Name}";

            Logger.Current.Info($"GetCertificate {resourceName} with Name: {name}, ScopeOfUse: {scope}, BoundedContext: {context}, Subsystem: {organization}, EnvironmentType: {environment}, isLegacy: {isLegacy}");
            return CertificateManager.GetCertificate(resourceName, cert?.Password);
        }

        /// <summary>
        /// Restituisce il certificato
        /// </summary>
        public static X509Certificate2 GetCertificate(ScopeOfUse scope, BoundedContext context, Subsystem organization, EnvironmentType environment, bool isLegacy = false)
        {
            // Same lookup without a name filter, so the first entry left after scope, environment,
            // legacy, software and context are applied is used.
            var cert = Configurations.GetConfiguration(scope, context, organization, SoftwareType.Unknown, environment, isLegacy);
            var assembly = typeof(Storage).Assembly;
            var resourceName = $"{assembly.GetName().Name}.Storage.{cert?.Subsystem}.{cert?.Name}";

            Logger.Current.Info($"GetCertificate {resourceName} with ScopeOfUse: {scope}, BoundedContext: {context}, Subsystem: {organization}, EnvironmentType: {environment}, isLegacy: {isLegacy}");
            return CertificateManager.GetCertificate(resourceName, cert?.Password);
        }

        /// <summary>
        /// Restituisce il certificato
        /// </summary>
        public static X509Certificate2 GetCertificate(ScopeOfUse scope, BoundedContext context, Subsystem organization, SoftwareType software, EnvironmentType environment, bool isLegacy = false)
        {
            var cert = Configurations.GetConfiguration(scope, context, organization, software, environment, isLegacy);
            var assembly = typeof(Storage).Assembly;
            var resourceName = $"{assembly.GetName().Name}.Storage.{cert?.Subsystem}.{cert?.Name}";

            Logger.Current.Info($"GetCertificate {resourceName} with ScopeOfUse: {scope}, BoundedContext: {context}, Subsystem: {organization}, SoftwareType: {software}, EnvironmentType: {environment}, isLegacy: {isLegacy}");
            return CertificateManager.GetCertificate(resourceName, cert?.Password);
        }

        /// <summary>
        /// Restituisce il certificato
        /// </summary>
        public static X509Certificate2 GetCertificate(ScopeOfUse scope, BoundedContext context, Subsystem organization, CertificateFormat format, EnvironmentType environment, bool isLegacy = false)
        {
            // Format must match here, and context is dropped only when no entry matches all five
            // keys.
            var cert = Configurations.GetConfiguration(scope, context, organization, format, environment, isLegacy);
            var assembly = typeof(Storage).Assembly;
            var resourceName = $"{assembly.GetName().Name}.Storage.{cert?.Subsystem}.{cert?.Name}";

            Logger.Current.Info($"GetCertificate {resourceName} with ScopeOfUse: {scope}, BoundedContext: {context}, Subsystem: {organization}, CertificateFormat: {format}, EnvironmentType: {environment}, isLegacy: {isLegacy}");
            return CertificateManager.GetCertificate(resourceName, cert?.Password);
        }

        /// <summary>
        /// Installazione del certificato
        /// </summary>
        public static void InstallTrustedRootCertificationAsync(Subsystem organization)
        {
            // Fire and forget: the task is neither returned nor awaited, so callers cannot tell
            // when installation finishes. Errors are only logged, by
            // InstallTrustedRootCertification.
            Task.Run(() => InstallTrustedRootCertification(organization));
        }

        /// <summary>
        /// Installazione del certificato
        /// </summary>
        public static void InstallTrustedRootCertification(Subsystem organization)
        {
            try
            {
                var listCertAuthority = Configurations.GetListCertificationAuthority(organization);

                foreach (var certAuthority in listCertAuthority)
                {
                    // Presence is judged by subject name among valid certificates only, so an
                    // authority that is present but fails validation is passed to AddCertificates
                    // again.
                    if (!CertificateManager.IsInstalled(certAuthority.StoreName, certAuthority.StoreLocation, certAuthority.Certificate))
                    {
                        CertificateManager.AddCertificates(certAuthority.StoreName, certAuthority.StoreLocation, certAuthority.Certificate);
                    }
                }
            }
            catch (Exception exception)
            {
                // A missing authority resource or catalog ends the loop here, and the remaining
                // authorities are not installed.
                Logger.Current.Error(exception);
            }
        }
    }
}
