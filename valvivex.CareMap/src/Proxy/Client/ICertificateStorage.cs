/*
 * Defines a certificate selector: the properties set the store, location, key usage, selection
 * mode and parent window handle, and the methods look up a certificate by subject, offer
 * candidates for a fiscal code and save or read a subject name.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace valvivex.CareMap.Proxy.Client
{
    public interface ICertificateStorage
    {
        StoreName StoreName { get; set; }
        StoreLocation StoreLocation { get; set; }
        X509KeyUsageFlags UsageFlag { get; set; }
        X509SelectionFlag SelectionFlag { get; set; }
        IntPtr HwndParent { get; set; }

        bool TryGetCertificateBySubject(string subject, out X509Certificate2 certificate);
        X509Certificate2Collection ChooseCertificate(string codiceFiscale);
        void SaveSubjectName(X509Certificate2 certificate);
        string GetSubjectName();
    }
}
