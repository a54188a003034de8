/*
 * Reads, adds and removes certificates in X509 stores and builds RSA certificates with
 * BouncyCastle. GenerateCACertificate makes a self-signed CA, installs it as a LocalMachine root
 * and returns its private key. GenerateSelfSignedCertificate takes that key, with the CA's subject
 * DN as issuer, to sign a leaf, and returns the leaf with its own private key through a PKCS#12
 * blob. RegisterSslOnPort binds a certificate thumbprint to ip:port with netsh. One SecureRandom
 * serves keys, serial numbers, signatures and the PKCS#12 save.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace valvivex.Security
{
    /// <summary>
    /// Certificate store helpers and the generation of the local CA and TLS certificates.
    /// </summary>
    public static class CertificateUtilities
    {
        private static readonly SecureRandom Random = new SecureRandom();

        public static bool TryGetCertificate(string subjectDn, StoreName storeName, StoreLocation storeLocation, out X509Certificate2 certificate)
        {
            return TryGetCertificate(subjectDn, null, storeName, storeLocation, out certificate);
        }

        /// <summary>
        /// First certificate whose subject DN (and issuer DN, when given) equals the one asked for.
        /// </summary>
        public static bool TryGetCertificate(string subjectDn, string issuerDn, StoreName storeName, StoreLocation storeLocation, out X509Certificate2 certificate)
        {
            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                // Find runs with validOnly false, so expired or untrusted certificates are
                // returned too. Among the subject matches, the first whose IssuerName.Name equals
                // issuerDn by exact, case-sensitive string comparison wins.
                certificate = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, subjectDn, false)
                    .Cast<X509Certificate2>()
                    .FirstOrDefault(c => issuerDn == null || c.IssuerName.Name == issuerDn);
                return certificate != null;
            }
            finally
            {
                store.Close();
            }
        }

        public static void RemoveCertFromStore(X509Certificate2 certificate, StoreName storeName, StoreLocation storeLocation)
        {
            if (certificate == null)
                return;

            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(certificate);
            store.Close();
        }

        public static void AddCertToStore(X509Certificate2 certificate, StoreName storeName, StoreLocation storeLocation)
        {
            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadWrite);
            store.Add(certificate);
            store.Close();
        }

        /// <summary>
        /// Creates a self-signed CA, puts it in LocalMachine\Root and returns its private key.
        /// </summary>
        public static AsymmetricKeyParameter GenerateCACertificate(string subjectDn, int keyStrength)
        {
            var keyPair = GenerateKeyPair(keyStrength);
            // Subject and issuer DN are the same, and the certificate is signed below with its own
            // private key, which makes it self-signed.
            var generator = CreateGenerator(subjectDn, subjectDn, keyPair.Public);
            // Critical basic constraints with CA true let it issue certificates, and key usage
            // limits it to signing certificates and CRLs.
            generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
            generator.AddExtension(X509Extensions.KeyUsage, false, new KeyUsage(KeyUsage.KeyCertSign | KeyUsage.CrlSign));

            var certificate = generator.Generate(new Asn1SignatureFactory("SHA256WithRSA", keyPair.Private, Random));
            // Only the encoded public certificate goes into the store; the private key exists only
            // in the returned value.
            AddCertToStore(new X509Certificate2(certificate.GetEncoded()), StoreName.Root, StoreLocation.LocalMachine);

            return keyPair.Private;
        }

        /// <summary>
        /// Creates a certificate issued by issuerDn and returns it with its private key.
        /// </summary>
        public static X509Certificate2 GenerateSelfSignedCertificate(string subjectDn, string issuerDn,
            AsymmetricKeyParameter issuerPrivateKey, int keyStrength, CertificateExtensions extensions)
        {
            var keyPair = GenerateKeyPair(keyStrength);
            // For the leaf to chain to the CA, issuerDn has to equal the CA's subject DN. The new
            // key pair supplies only the public key here.
            var generator = CreateGenerator(subjectDn, issuerDn, keyPair.Public);
            generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(false));
            var names = extensions.DnsNames.Select(n => new GeneralName(GeneralName.DnsName, n))
                .Concat(extensions.IpAddresses.Select(ip => new GeneralName(GeneralName.IPAddress, ip)))
                .ToArray();
            // Each optional extension is written only when its list is non-empty or KeyUsage is
            // non-zero, so a default CertificateExtensions yields basic constraints alone.
            if (names.Length > 0)
                generator.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(names));
            if (extensions.ExtendedKeyUsages.Count > 0)
                generator.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(extensions.ExtendedKeyUsages.ToArray()));
            if (extensions.KeyUsage != 0)
                generator.AddExtension(X509Extensions.KeyUsage, false, new KeyUsage(extensions.KeyUsage));

            var certificate = generator.Generate(new Asn1SignatureFactory("SHA256WithRSA", issuerPrivateKey, Random));

            // X509Certificate2.PrivateKey cannot be set on Mono: the key travels through a PKCS#12 blob.
            var pkcs12 = new Pkcs12StoreBuilder().Build();
            pkcs12.SetKeyEntry("certificate", new AsymmetricKeyEntry(keyPair.Private), new[] { new X509CertificateEntry(certificate) });
            // A fresh random password protects only this in-memory blob and is dropped after the
            // import.
            var password = Guid.NewGuid().ToString("N");
            using (var stream = new MemoryStream())
            {
                pkcs12.Save(stream, password.ToCharArray(), Random);
                // MachineKeySet puts the key in the machine key store, PersistKeySet keeps it
                // there after the object is released, and Exportable allows exporting it again.
                return new X509Certificate2(stream.ToArray(), password,
                    X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.MachineKeySet);
            }
        }

        /// <summary>
        /// Binds the certificate to ip:port for HTTP.sys (netsh, Windows only).
        /// </summary>
        public static void RegisterSslOnPort(string appId, string ipAddress, int port, string thumbprint)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                throw new PlatformNotSupportedException("HTTPS prefixes need netsh http sslcert (Windows); on Linux start with an http://127.0.0.1:<port>/ prefix");

            // Any existing binding on that ip:port is deleted first and the result is ignored, so
            // a rerun can replace it.
            Netsh($"http delete sslcert ipport={ipAddress}:{port}", out _);
            // The B format wraps the GUID in braces, so 0123…-… becomes {0123…-…}. A non-GUID
            // appId throws FormatException before netsh runs, and a non-zero exit code throws with
            // netsh's standard output as the message.
            if (Netsh($"http add sslcert ipport={ipAddress}:{port} certhash={thumbprint} appid={Guid.Parse(appId):B}", out var output) != 0)
                throw new InvalidOperationException(output);
        }

        private static int Netsh(string arguments, out string output)
        {
            var startInfo = new ProcessStartInfo("netsh", arguments)
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (var process = Process.Start(startInfo))
            {
                // Standard output is read to its end before WaitForExit, so netsh cannot block on
                // a full output pipe.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private static AsymmetricCipherKeyPair GenerateKeyPair(int keyStrength)
        {
            var keyPairGenerator = new RsaKeyPairGenerator();
            keyPairGenerator.Init(new KeyGenerationParameters(Random, keyStrength));
            return keyPairGenerator.GenerateKeyPair();
        }

        private static X509V3CertificateGenerator CreateGenerator(string subjectDn, string issuerDn, AsymmetricKeyParameter publicKey)
        {
            var generator = new X509V3CertificateGenerator();
            // A uniform 64-bit value in 0..2^64-1, plus one, gives a positive serial from 1 to
            // 2^64 that is never zero.
            generator.SetSerialNumber(new BigInteger(64, Random).Add(BigInteger.One));
            generator.SetSubjectDN(new X509Name(subjectDn));
            generator.SetIssuerDN(new X509Name(issuerDn));
            // Both bounds start at 00:00 UTC of the previous day. A certificate made during day D
            // is valid from the start of D-1 for ten years, so a peer whose clock runs up to a day
            // behind still accepts it.
            generator.SetNotBefore(DateTime.UtcNow.Date.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.Date.AddDays(-1).AddYears(10));
            generator.SetPublicKey(publicKey);
            return generator;
        }
    }
}
