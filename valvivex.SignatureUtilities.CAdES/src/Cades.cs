/*
 * Builds CMS signed data that carries the document inside it, using BouncyCastle for the structure
 * and the certificate's .NET RSA private key for the signature value. Sign and Verify each return
 * a new instance seen through a different interface. Callers chain Document and WithCertificate,
 * which fill the shared fields. On the signing path they then call WithAttributes, which must come
 * after both because it reads the document and the certificate, and finally Compute. On the
 * verifying path the same document field holds the encoded signature, which IsValid and Content
 * parse.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Crypto;
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.Ess;

namespace valvivex.SignatureUtilities.CAdES
{
    public class Cades : ICadesSigner, ICadesVerifier
    {
        /// <summary>
        /// The .NET form is kept because CryptHash takes the RSA private key from it while Compute
        /// runs.
        /// </summary>
        private X509Certificate2 _certificate;
        /// <summary>
        /// Holds the raw document when signing but the encoded signed data when verifying; the
        /// array passed in is stored itself, not copied.
        /// </summary>
        private byte[] _contentInfo;
        /// <summary>
        /// BouncyCastle copy of the same certificate, parsed from its DER bytes; the generator and
        /// the signed attributes use this form.
        /// </summary>
        Org.BouncyCastle.X509.X509Certificate _x509Certificate;

        /// <summary>
        /// Signed attributes keyed by OID; WithAttributes fills it and Compute turns it into the
        /// table. A second WithAttributes call on one instance throws, because Hashtable.Add
        /// rejects a key that is already present.
        /// </summary>
        private readonly System.Collections.Hashtable _attrs = new System.Collections.Hashtable();

        ICadesSigner ICades<ICadesSigner>.Document(System.IO.Stream stream) => DocumentInternal(stream);

        ICadesSigner ICades<ICadesSigner>.Document(byte[] data) => DocumentInternal(data);

        ICadesSigner ICades<ICadesSigner>.Document(string fileName) => DocumentInternal(fileName);

        ICadesSigner ICades<ICadesSigner>.WithCertificate(X509Certificate2 certificate) => WithCertificateInternal(certificate);

        ICadesSigner ICades<ICadesSigner>.WithCertificate(string fileName, string password, X509KeyStorageFlags keyStorageFlags) => WithCertificateInternal(new X509Certificate2(fileName, password, keyStorageFlags));

        /// <summary>
        /// Searches only the current user's personal store for an exact subject DN, including
        /// invalid certificates since validOnly is false; the store is closed even if Find throws.
        /// With no match certificates[0] throws, and with several matches the first one is used.
        /// </summary>
        ICadesSigner ICades<ICadesSigner>.WithCertificate(string distiguishedName)
        {
            var certificates = default(X509Certificate2Collection);

            var certificateStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);

            try
            {
                certificateStore.Open(OpenFlags.ReadOnly);

                certificates = certificateStore.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, distiguishedName, false);
            }
            finally
            {
                certificateStore.Close();
            }

            return WithCertificateInternal(certificates[0]);
        }

        public byte[] Compute()
        {
            var certificateList = new System.Collections.ArrayList();

            certificateList.Add(_x509Certificate);

            var content = new CmsProcessableByteArray(_contentInfo);

            var certs = Org.BouncyCastle.X509.Store.X509StoreFactory.Create("Certificate/Collection", new Org.BouncyCastle.X509.Store.X509CollectionStoreParameters(certificateList));

            var signedDataGenerator = new CmsSignedDataGenerator();

            Org.BouncyCastle.Asn1.Cms.AttributeTable table = new Org.BouncyCastle.Asn1.Cms.AttributeTable(_attrs);

            // CryptHash is passed to the generator as the function that produces the signature
            // value from RSA with SHA-256; the table is empty unless WithAttributes ran first.
            signedDataGenerator.AddSigner(_x509Certificate, CmsSignedDataGenerator.EncryptionRsa, CmsSignedDataGenerator.DigestSha256, table, null, CryptHash);

            signedDataGenerator.AddCertificates(certs);

            // The true flag encapsulates the document in the output, which Content depends on when
            // reading it back.
            return signedDataGenerator.Generate(content, true).GetEncoded();
        }

        public ICadesSigner WithAttributes() => WithAttributes(false);

        /// <summary>
        /// With OnlyV2Digest false, five attributes are added: content type, message digest,
        /// signing time, the SHA-1 signing certificate and its SHA-256 version. With true, the
        /// SHA-1 one is left out, giving four.
        /// </summary>
        public ICadesSigner WithAttributes(bool OnlyV2Digest)
        {
            var certEncoded = _x509Certificate.GetEncoded();

            Org.BouncyCastle.Asn1.Cms.Attribute attribute = null;

            // SHA-256 of the document, matching the DigestSha256 that Compute gives the generator;
            // a verifier compares this value against its own digest of the content.
            var contentDigest = CreateDigest(_contentInfo, "SHA256");

            DerObjectIdentifier data = CryptoUtils.OID.GetDOI("data");

            attribute = new Org.BouncyCastle.Asn1.Cms.Attribute(CmsAttributes.ContentType, new DerSet(data));

            _attrs.Add(CryptoUtils.OID.GetDOI("contentType"), attribute);

            attribute = new Org.BouncyCastle.Asn1.Cms.Attribute(CmsAttributes.MessageDigest, new DerSet(new DerOctetString(contentDigest)));

            _attrs.Add(CryptoUtils.OID.GetDOI("messageDigest"), attribute);

            // The time is taken when the attributes are added, not when Compute runs.
            attribute = new Org.BouncyCastle.Asn1.Cms.Attribute(CmsAttributes.SigningTime, new DerSet(new DerUtcTime(DateTime.UtcNow)));

            _attrs.Add(CryptoUtils.OID.GetDOI("signingTime"), attribute);

            if (!OnlyV2Digest)
            {
                var ess = new SigningCertificate(new EssCertID(CreateDigest(certEncoded, "SHA1")));

                attribute = new Org.BouncyCastle.Asn1.Cms.Attribute(CryptoUtils.OID.GetDOI("signingCertificate"), new DerSet(ess.ToAsn1Object()));

                _attrs.Add(CryptoUtils.OID.GetDOI("signingCertificate"), attribute);
            }

            var certificateDigest = CreateDigest(certEncoded, "SHA256");

            var essV2 = new EssCertIDv2(new AlgorithmIdentifier(CryptoUtils.GetDigestOid("SHA256")), certificateDigest);

            var certV2 = new SigningCertificateV2(new EssCertIDv2[] { essV2 });

            var signingCertificateV2 = CryptoUtils.OID.GetDOI("signingCertificateV2");

            attribute = new Org.BouncyCastle.Asn1.Cms.Attribute(signingCertificateV2, new DerSet(certV2.ToAsn1Object()));

            _attrs.Add(signingCertificateV2, attribute);

            return this;


        }

        ICadesVerifier ICades<ICadesVerifier>.Document(System.IO.Stream stream) => DocumentInternal(stream);

        ICadesVerifier ICades<ICadesVerifier>.Document(byte[] data) => DocumentInternal(data);

        ICadesVerifier ICades<ICadesVerifier>.Document(string fileName) => DocumentInternal(fileName);

        ICadesVerifier ICades<ICadesVerifier>.WithCertificate(X509Certificate2 certificate) => WithCertificateInternal(certificate);

        ICadesVerifier ICades<ICadesVerifier>.WithCertificate(string fileName, string password, X509KeyStorageFlags keyStorageFlags) => WithCertificateInternal(new X509Certificate2(fileName, password, keyStorageFlags));

        ICadesVerifier ICades<ICadesVerifier>.WithCertificate(string distiguishedName)
        {
            var certificates = default(X509Certificate2Collection);

            var certificateStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);

            try
            {
                certificateStore.Open(OpenFlags.ReadOnly);

                certificates = certificateStore.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, distiguishedName, false);
            }
            finally
            {
                certificateStore.Close();
            }

            return WithCertificateInternal(certificates[0]);
        }

        /// <summary>
        /// Returns true only if every signer and each of its counter signatures verifies, and stops
        /// at the first failure. With no signers the result stays false. Example: a valid first
        /// signer and a failing second one give false.
        /// </summary>
        public bool IsValid()
        {
            var isValid = false;

            var signedData = new CmsSignedData(_contentInfo);

            // get info; the signers object has all the signers in it
            foreach (SignerInformation signer in signedData.GetSignerInfos().GetSigners())
            {
                // Get the certificates
                var certificates = signedData.GetCertificates("Collection");

                // Each signer's result overwrites the previous one; any false ends both loops, so
                // a later success cannot mask it.
                isValid = VerifySigner(certificates, signer);

                // check the counter signatures of each signer
                foreach (SignerInformation counterSigner in signer.GetCounterSignatures().GetSigners())
                {
                    isValid = isValid && VerifySigner(certificates, counterSigner);

                    if (!isValid)
                        break;
                }
                if (!isValid)
                    break;
            }
            return isValid;
        }

        /// <summary>
        /// Parses the stored signed data and returns the encapsulated document bytes.
        /// </summary>
        public byte[] Content()
        {
            var signedData = new CmsSignedData(_contentInfo);

            return (byte[])signedData.SignedContent.GetContent();
        }

        public static ICades<ICadesSigner> Sign() => new Cades();

        public static ICades<ICadesVerifier> Verify() => new Cades();

        private Cades DocumentInternal(string fileName) => DocumentInternal(new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read));

        /// <summary>
        /// Needs a stream that reports Length, reads it in one call, and then closes it, including
        /// a stream the caller owns.
        /// </summary>
        private Cades DocumentInternal(System.IO.Stream stream)
        {
            int length = (int)stream.Length;

            var bytes = new byte[length];

            stream.Read(bytes, 0, length);

            stream.Close();

            return DocumentInternal(bytes);
        }

        private Cades DocumentInternal(byte[] data)
        {
            _contentInfo = data;

            return this;
        }

        private Cades WithCertificateInternal(X509Certificate2 certificate)
        {
            _certificate = certificate;

            var certificateParser = new X509CertificateParser();

            _x509Certificate = certificateParser.ReadCertificate(_certificate.GetRawCertData());

            return this;
        }

        /// <summary>
        /// Picks the embedded certificates whose issuer and serial match the signer ID and verifies
        /// against each of them. With no match the result is false; with several, it is the last
        /// result unless one fails earlier.
        /// </summary>
        private bool VerifySigner(Org.BouncyCastle.X509.Store.IX509Store certificates, SignerInformation signer)
        {
            var isValid = false;

            var certFilter = new Org.BouncyCastle.X509.Store.X509CertStoreSelector();

            certFilter.Issuer = signer.SignerID.Issuer;

            certFilter.SerialNumber = signer.SignerID.SerialNumber;

            foreach (Org.BouncyCastle.X509.X509Certificate holder in certificates.GetMatches(certFilter))
            {
                isValid = signer.Verify(holder);

                if (!isValid)
                    break;
            }
            return isValid;
        }

        private static byte[] CreateDigest(byte[] data, string digestAlg)
        {
            var digest = CryptoUtils.GenerateDigest(digestAlg);

            digest.Reset();

            digest.BlockUpdate(data, 0, data.Length);

            var hash = new byte[digest.GetDigestSize()];

            digest.DoFinal(hash, 0);

            return hash;
        }

        /// <summary>
        /// The generator calls this with the bytes to sign. The digest OID becomes a name, e.g. the
        /// SHA-256 OID gives "SHA256", and the data is hashed with it. The hash is then signed with
        /// PKCS#1 v1.5 padding. Digest OIDs other than SHA-1 and SHA-256 already throw in
        /// GetDigestName.
        /// </summary>
        private byte[] CryptHash(byte[] data, string encryptionOID, string digestOID)
        {
            var digestAlg = CryptoUtils.GetDigestName(digestOID);

            var hash = CreateDigest(data, digestAlg);

            // The key object is disposed after signing; a certificate without an RSA private key
            // stops here with an exception.
            using (RSA rsa = _certificate.GetRSAPrivateKey())
            {
                if (rsa == null)
                    throw new InvalidOperationException("Certificate does not contain an RSA private key.");

                var hashAlgorithm = GetHashAlgorithmName(digestAlg);

                return rsa.SignHash(hash, hashAlgorithm, RSASignaturePadding.Pkcs1);
            }
        }

        private static HashAlgorithmName GetHashAlgorithmName(string digestAlg)
        {
            // Case is ignored, so "sha256" works like "SHA256", but hyphenated names such as
            // "SHA-256" reach the default and throw.
            switch (digestAlg.ToUpperInvariant())
            {
                case "SHA1":
                    return HashAlgorithmName.SHA1;
                case "SHA256":
                    return HashAlgorithmName.SHA256;
                case "SHA384":
                    return HashAlgorithmName.SHA384;
                case "SHA512":
                    return HashAlgorithmName.SHA512;
                default:
                    throw new NotSupportedException($"Hash algorithm '{digestAlg}' is not supported.");
            }
        }
    }
}
