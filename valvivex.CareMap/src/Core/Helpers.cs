using System;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using valvivex.CareMap.Proxy.Client;
using valvivex.Logging;
using valvivex.Security;

namespace valvivex.CareMap.Core
{
	public static class Helpers
	{
		public static T GetAssemblyAttribute<T>(this Assembly assembly) where T : Attribute
		{
			if (assembly == null)
			{
				return default(T);
			}
			else
			{
				object[] attributes = assembly.GetCustomAttributes(typeof(T), true);

				if (attributes == null)
				{
					return default(T);
				}
				else if (attributes.Length == 0)
				{
					return default(T);
				}

				return attributes[0] as T;
			}
		}

		public static void VerifyAndSetCertificates(string[] prefixes)
		{
			string cnCertificate = "CN=127.0.0.1";
			string cnCa = "CN=VALVIVEX-CAREMAP";

			string ipAddress = "127.0.0.1";

			string dnsName = "127.0.0.1";

			Log.Current.Information("Verifica presenza certificato.");

			try
			{
				if (!CertificateUtilities.TryGetCertificate(cnCa, StoreName.Root, StoreLocation.LocalMachine, out var rootCa) |
					 !CertificateUtilities.TryGetCertificate(cnCertificate, cnCa, StoreName.My, StoreLocation.LocalMachine, out var cert))
				{
					Log.Current.Information("Inizio installazione certificato.");


					CertificateUtilities.RemoveCertFromStore(rootCa,
						  StoreName.Root,
						  StoreLocation.LocalMachine);

					CertificateUtilities.RemoveCertFromStore(cert,
						  StoreName.My,
						  StoreLocation.LocalMachine);

					var keyCa = CertificateUtilities.GenerateCACertificate(cnCa, 2048);

					cert = CertificateUtilities.GenerateSelfSignedCertificate(cnCertificate,
						  cnCa,
						  keyCa,
						  2048,
						  CertificateExtensions.CreateForTls(dnsName, ipAddress)
					 );

					CertificateUtilities.AddCertToStore(cert,
					 StoreName.My,
					 StoreLocation.LocalMachine);

					Log.Current.Information("Fine installazione certificato.");
				}

				Log.Current.Information("Inizio registrazione certificato sugli indirizzi e porte specificate.");
				var appId = DependencyService.Get<IConfiguration>().GetApplicationId();
				foreach (var prefix in prefixes)
				{
					if (string.IsNullOrEmpty(prefix))
						continue;

					var uriIn = new Uri(prefix.Replace("+", "localhost"));

					if (uriIn.Scheme == Uri.UriSchemeHttps)
					{
						CertificateUtilities.RegisterSslOnPort(appId,
									ipAddress,
									uriIn.Port,
									cert.Thumbprint
									);
					}

					// registrazione per ogni porta
				}

				Log.Current.Information("Certificato installato e registrato correttamente.");
			}
			catch (Exception ex)
			{
				Log.Current.Error(ex, "Errore durante la verifica e installazione del certificato.");
				throw;
			}
		}
	}
}
