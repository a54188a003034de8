/*
 * Configures certificate lookup for authentication: the current user's personal store,
 * certificates whose key usage includes DigitalSignature, and a single-choice dialog with no owner
 * window. The remembered subject name is read and written through the IConfiguration resolved from
 * DependencyService, keyed by the codice fiscale given at construction.
 */
namespace valvivex.CareMap.Proxy.Client
{
    using valvivex.CareMap.Core;
    using System.Security.Cryptography.X509Certificates;

    public class AuthCertificateStorage : CertificateStorageBase, IAuthCertificateStorage
    {
        public AuthCertificateStorage(string codiceFiscale) : base(codiceFiscale) {
            this.StoreName = StoreName.My;
            this.StoreLocation = StoreLocation.CurrentUser;
            this.UsageFlag = X509KeyUsageFlags.DigitalSignature;
            this.SelectionFlag = X509SelectionFlag.SingleSelection;
            this.HwndParent = System.IntPtr.Zero;
        }

        public override string GetSubjectName()
        {
            return DependencyService.Get<IConfiguration>().GetAuthCertificate(CodiceFiscale);
        }

        public override void SaveSubjectName(X509Certificate2 certificate)
        {
            DependencyService.Get<IConfiguration>().SetAuthCertificate(CodiceFiscale, certificate.SubjectName.Name);
        }
    }
}
