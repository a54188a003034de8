/*
 * Resolves the X.509 certificate for a codice fiscale, with T choosing the authentication or
 * signing storage. The saved subject name is tried first, and only when it finds nothing is the
 * user asked to choose, after which the first chosen certificate is returned.
 */
using valvivex.CareMap.Core;
using valvivex.CareMap.Core.Exceptions;

namespace valvivex.CareMap.Proxy.Client
{
    using System.Security.Cryptography.X509Certificates;

    public static class CertificateSelector<T>
         where T : ICertificateStorage
    {
        public static X509Certificate2 FindCertificate(string codiceFiscale)
        {
            var certStorage = CertificateStorageBase.Create<T>(codiceFiscale);
            X509Certificate2 cert = null;

            // A null or empty saved subject, or one with no matching certificate in the store,
            // also leads to the manual choice.
            if (!certStorage.TryGetCertificateBySubject(certStorage.GetSubjectName(), out cert))
            {
                var certList = certStorage.ChooseCertificate(codiceFiscale);

                if (certList.Count > 0)
                {
                    cert = certList[0];
                }
                else
                {
                    // Reached when the choice returns an empty collection, either because there
                    // were no candidates or because nothing was picked.
                    throw new CareMapException( CodeException.CERTIFICATE_NOT_SELECTED,  "Non è stato selezionato alcun certificato");
                }
            }

            if (cert == null)
            {
                throw new CareMapException(CodeException.CERTIFICATE_NOT_FOUND, "Non è stato trovato alcun certificato");
            }

            return cert;
        }
    }
}
