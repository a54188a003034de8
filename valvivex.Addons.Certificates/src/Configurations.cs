/*
 * Decides which embedded certificate, or which set of certificate authorities, to use, reading
 * per-subsystem JSON catalogs through Catalog. The GetConfiguration overloads match catalog
 * entries against the caller's keys. GetListCertificationAuthority loads each authority
 * certificate through the shared ICertificateManager. Both catalog lookups fall back to a fixed
 * default subsystem's catalog when the requested subsystem has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using valvivex.Addons.Certificates.Exceptions;

namespace valvivex.Addons.Certificates
{
    internal class Configurations
    {
        private readonly ICertificateManager _certificateManager;

        internal Configurations(ICertificateManager certificateManager)
        {
            _certificateManager = certificateManager;
        }

        /// <summary>
        /// Restituisce il cert
        /// </summary>
        public Certificate GetConfiguration(ScopeOfUse scope, BoundedContext context, Subsystem organization, SoftwareType software, EnvironmentType environment, bool isLegacy, string nameCertificate = "")
        {
            var catalog = GetCatalog(organization);

            // Scope, environment and legacy flag are hard filters. Software and context below are
            // soft filters: each is applied only when at least one remaining entry matches it, and
            // software is narrowed first. Example: entries A (software X, context C1) and B
            // (software Y, context C2) with a request for software X and context C2. The software
            // step keeps only A, and since A does not have C2 the context step is skipped, so A is
            // returned.
            var filterCatalog = catalog?
                .Where(d => d.Scope.Equals(scope) &&  d.Environment.Equals(environment) && d.IsLegacy.Equals(isLegacy))?.ToList();

            if (filterCatalog != null && filterCatalog.Any(d => d.Software.Equals(software)))
            {
                filterCatalog = filterCatalog.Where(d => d.Software.Equals(software)).ToList();
            }

            if (filterCatalog != null && filterCatalog.Any(d => d.Context.Equals(context)))
            {
                filterCatalog = filterCatalog.Where(d => d.Context.Equals(context)).ToList();
            }

            // The name is a case-insensitive prefix match. Unlike software and context, it can
            // empty the list, which makes the result null.
            if (!string.IsNullOrEmpty(nameCertificate))
            {
                filterCatalog = filterCatalog?.Where(d => d.Name.StartsWith(nameCertificate, StringComparison.InvariantCultureIgnoreCase)).ToList();
            }

            return filterCatalog?.FirstOrDefault();
        }

        /// <summary>
        /// Restituisce il cert
        /// </summary>
        public Certificate GetConfiguration(ScopeOfUse scope, BoundedContext context, Subsystem organization, CertificateFormat format, EnvironmentType environment, bool isLegacy)
        {
            var catalog = GetCatalog(organization);
            // Requires an exact match on all five keys first; if none is found, the retry drops
            // only context.
            var certificateConfiguration = catalog?.FirstOrDefault(
                        d => d.Scope.Equals(scope)
                        && d.Context.Equals(context)
                        && d.Format.Equals(format)
                        && d.Environment.Equals(environment)
                        && d.IsLegacy.Equals(isLegacy));

            if (certificateConfiguration == null)
            {
                certificateConfiguration = catalog?.FirstOrDefault(d => d.Scope.Equals(scope) &&  d.Format.Equals(format) && d.Environment.Equals(environment) && d.IsLegacy.Equals(isLegacy));
            }

            return certificateConfiguration;
        }

        /// <summary>
        /// Restituisce l'elenco di CertificationAuthority da Installare
        /// </summary>
        public IEnumerable<CertificationAuthority> GetListCertificationAuthority(Subsystem organization)
        {
            var listCertAuthority = new List<CertificationAuthority>();
            var assembly = typeof(Storage).Assembly;

            foreach (var certAuthority in GetAuthorityCatalog(organization))
            {
                // The resource path uses the requested organization, even when the entries came
                // from the fallback catalog.
                var resourceName = $"{assembly.GetName().Name}.Storage.{organization}.CertificationAuthority.{certAuthority?.Name}";
                // Loaded without a password. A missing resource throws
                // CertificatoNonTrovatoException out of this method and abandons the whole list.
                certAuthority.Certificate = _certificateManager.GetCertificate(resourceName);

                listCertAuthority.Add(certAuthority);
            }

            return listCertAuthority.ToArray();
        }

        /// <summary>
        /// Restituisce il catalogo contentente le configurazioni dei certificati
        /// </summary>
        private IEnumerable<Certificate> GetCatalog(Subsystem organization)
        {
            try
            {
                return Catalog<Certificate>.Get($"Storage.{organization}.Configuration");
            }
            catch (CatalogoNonTrovatoException)
            {
                // If the default catalog is missing too, its CatalogoNonTrovatoException
                // propagates to the caller.
                return Catalog<Certificate>.Get("Storage.Sogei.Configuration");
            }
        }

        /// <summary>
        /// Restituisce il catalogo CertificationAuthority contentente le configurazioni dei certificati
        /// </summary>
        private IEnumerable<CertificationAuthority> GetAuthorityCatalog(Subsystem organization)
        {
            try
            {
                return Catalog<CertificationAuthority>.Get($"Storage.{organization}.CertificationAuthority.Configuration");
            }
            catch (CatalogoNonTrovatoException)
            {
                return Catalog<CertificationAuthority>.Get("Storage.Sogei.CertificationAuthority.Configuration");
            }
        }
    }
}
