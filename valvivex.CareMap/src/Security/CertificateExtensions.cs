using System.Collections.Generic;
using Org.BouncyCastle.Asn1.X509;

namespace valvivex.Security
{
    /// <summary>
    /// The extensions a generated certificate carries: subject alternative names, extended key
    /// usages and key usage.
    /// </summary>
    public class CertificateExtensions
    {
        public List<string> DnsNames { get; } = new List<string>();

        public List<string> IpAddresses { get; } = new List<string>();

        public List<KeyPurposeID> ExtendedKeyUsages { get; } = new List<KeyPurposeID>();

        public int KeyUsage { get; set; }

        /// <summary>
        /// A TLS server certificate: SAN DNS and IP, EKU serverAuth, digitalSignature and keyEncipherment.
        /// </summary>
        public static CertificateExtensions CreateForTls(string dnsName, string ipAddress)
        {
            var extensions = new CertificateExtensions();
            extensions.DnsNames.Add(dnsName);
            extensions.IpAddresses.Add(ipAddress);
            extensions.ExtendedKeyUsages.Add(KeyPurposeID.IdKPServerAuth);
            extensions.KeyUsage = Org.BouncyCastle.Asn1.X509.KeyUsage.DigitalSignature | Org.BouncyCastle.Asn1.X509.KeyUsage.KeyEncipherment;
            return extensions;
        }
    }
}
