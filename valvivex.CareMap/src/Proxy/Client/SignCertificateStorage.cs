/*
 * Same lookup as the authentication storage, but for signing. It accepts certificates whose key
 * usage includes NonRepudiation, and keeps its remembered subject name through the IConfiguration
 * sign-certificate entries for the codice fiscale.
 */
using System.Security.Cryptography.X509Certificates;
using valvivex.CareMap.Core;

namespace valvivex.CareMap.Proxy.Client
{
	public class SignCertificateStorage : CertificateStorageBase, ISignCertificateStorage
	{
		public SignCertificateStorage(string codiceFiscale) : base(codiceFiscale)
		{
			this.StoreName = StoreName.My;
			this.StoreLocation = StoreLocation.CurrentUser;
			this.UsageFlag = X509KeyUsageFlags.NonRepudiation;
			this.SelectionFlag = X509SelectionFlag.SingleSelection;
			this.HwndParent = System.IntPtr.Zero;
		}

		public override string GetSubjectName()
		{
			return DependencyService.Get<IConfiguration>().GetSignCertificate(CodiceFiscale);
		}

		public override void SaveSubjectName(X509Certificate2 certificate)
		{
			DependencyService.Get<IConfiguration>().SetSignCertificate(CodiceFiscale,	certificate.SubjectName.Name);
		}
	}
}
