/*
 * Provides the certificate lookup shared by the authentication and signing storages. Subclasses
 * set the store, key-usage flag and dialog settings, and decide how the chosen subject name is
 * loaded and saved. This base finds a certificate by that saved name, or narrows the store to
 * certificates matching the codice fiscale and key usage and shows a dialog unless exactly one
 * remains.
 */
using System;
using System.Linq;
using valvivex.CareMap.Core;

namespace valvivex.CareMap.Proxy.Client
{
    using System.Security.Cryptography.X509Certificates;

    public abstract class CertificateStorageBase : ICertificateStorage
    {
        protected string CodiceFiscale { get; private set; }

        public StoreName StoreName { get; set; }

        public StoreLocation StoreLocation { get; set; }

        public X509KeyUsageFlags UsageFlag { get; set; }

        public X509SelectionFlag SelectionFlag { get; set; }

        public IntPtr HwndParent { get; set; }

        public CertificateStorageBase(string codiceFiscale)
        {
            this.CodiceFiscale = codiceFiscale;
        }

        /// <summary>
        /// Always searches StoreName.My in StoreLocation.CurrentUser for an exact subject
        /// distinguished name, and also matches expired or untrusted certificates because validOnly
        /// is false. Any exception is swallowed, and ret stays false unless a match was already
        /// set.
        /// </summary>
        public bool TryGetCertificateBySubject(string subject, out X509Certificate2 certificate)
        {
            bool ret = false;
            X509Store store = null;
            certificate = null;
            bool storeOpen = false;

            try
            {
                // A null or empty subject returns false without opening the store, which is how a
                // storage with no saved name falls through to ChooseCertificate.
                if (string.IsNullOrEmpty(subject))
                {
                    return (ret);
                }

                store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                storeOpen = true;
                var certs = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, subject, false);

                if (certs.Count > 0)
                {
                    certificate = certs[0];
                    ret = true;
                }
                store.Close();
            }
            catch
            {
                if (storeOpen)
                {
                    store.Close();
                }
            }

            return (ret);
        }

        /// <summary>
        /// Keeps the candidates that have a Key Usage extension sharing at least one bit with
        /// UsageFlag. For example, with UsageFlag DigitalSignature, a certificate with
        /// DigitalSignature|KeyEncipherment passes because the AND is non-zero, while one with only
        /// NonRepudiation does not.
        /// </summary>
        public X509Certificate2Collection ChooseCertificate(string codiceFiscale)
        {
            var ret = new X509Certificate2Collection();
            var filt = new X509Certificate2Collection();

            var certs = GetListCertificates(StoreName, StoreLocation, codiceFiscale);

            for (int i = 0; i < certs.Count; i++)
            {
                var extEnum = certs[i].Extensions.GetEnumerator();
                while (extEnum.MoveNext())
                {
                    var ext = extEnum.Current;
                    // Recognises the Key Usage extension by its standard OID, or by its English or
                    // Italian friendly name.
                    if (ext.Oid.Value == "2.5.29.15" || (!string.IsNullOrEmpty( ext.Oid.FriendlyName) && (ext.Oid.FriendlyName.Equals("Key Usage") ||ext.Oid.FriendlyName.Equals("Utilizzo chiave"))))
                    {
                        if ((((X509KeyUsageExtension)ext).KeyUsages & this.UsageFlag) != 0)
                        {
                            filt.Add(certs[i]);
                        }
                    }
                }
            }

            // Exactly one match is returned with no dialog. With several matches the dialog lists
            // only those, and with none it lists every codice-fiscale candidate.
            if (filt.Count == 1)
            {
                ret = filt;
            }
            else
            {
                ret = X509Certificate2UI.SelectFromCollection((filt.Count > 1 ? filt : certs), "Elenco certificati", "Selezionare il certificato desiderato e premere il pulsante Ok.", this.SelectionFlag, this.HwndParent);
            }

            return (ret);
        }
        /// <summary>
        /// Opens the store read-only and keeps the certificates whose subject name contains
        /// codiceFiscale. A null value keeps the whole store, and an empty string also matches
        /// every subject.
        /// </summary>
        private X509Certificate2Collection GetListCertificates( StoreName storeName, StoreLocation storeLocation,string codiceFiscale)
        {
            X509Store store = new X509Store(storeName, storeLocation);

            store.Open(OpenFlags.ReadOnly);

            var certCol = new X509Certificate2Collection();
            if (codiceFiscale != null)
            {
                var e = store.Certificates.GetEnumerator();
                while (e.MoveNext())
                {
                    var cert = e.Current;
                    if (cert.SubjectName.Name.Contains(codiceFiscale))
                    {
                        certCol.Add(cert);
                    }
                }
            }
            else
            {
                certCol = store.Certificates;
            }
            return certCol;
        }
        public abstract void SaveSubjectName(X509Certificate2 certificate);

        public abstract string GetSubjectName();

        public static ICertificateStorage Create<T>(string codiceFiscale)
             where T : ICertificateStorage
        {
            if (typeof(T) == typeof(IAuthCertificateStorage))
            {
                return new AuthCertificateStorage(codiceFiscale);
            }
            else if (typeof(T) == typeof(ISignCertificateStorage))
            {
                return new SignCertificateStorage(codiceFiscale);
            }
            else
            {
                // Any other T, including ICertificateStorage itself, yields null.
                return null;
            }
        }
    }
}
