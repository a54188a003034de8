// Supplies the AddSigner overload (certificate plus signing callback) that the published
// BouncyCastle lacks, so the RSA operation stays in .NET and the private key is never exported.
using System;
using System.IO;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using CmsAttributeTable = Org.BouncyCastle.Asn1.Cms.AttributeTable;

namespace valvivex.SignatureUtilities.CAdES
{
    public static class CmsSignedDataGeneratorExtensions
    {
        /// <summary>
        /// The callback receives the bytes to sign plus the encryption and digest OIDs and must
        /// return the raw signature value.
        /// </summary>
        public static void AddSigner(this CmsSignedDataGenerator generator,
            Org.BouncyCastle.X509.X509Certificate certificate,
            string encryptionOID, string digestOID,
            CmsAttributeTable signedAttr,
            CmsAttributeTable unsignedAttr,
            Func<byte[], string, string, byte[]> sign)
        {
            // Signed attributes go through BouncyCastle's default generator, which adds the
            // content type, message digest and signing time to the supplied table.
            var builder = new SignerInfoGeneratorBuilder()
                .WithSignedAttributeGenerator(new DefaultSignedAttributeTableGenerator(signedAttr));

            // Unsigned attributes are optional; null adds none.
            if (unsignedAttr != null)
            {
                builder = builder.WithUnsignedAttributeGenerator(new SimpleAttributeTableGenerator(unsignedAttr));
            }

            // An unsupported algorithm pair is not rejected here; it throws only when the builder
            // or generator reads AlgorithmDetails.
            generator.AddSignerInfoGenerator(builder.Build(new CallbackSignatureFactory(encryptionOID, digestOID, sign), certificate));
        }

        private class CallbackSignatureFactory : ISignatureFactory
        {
            private readonly string _encryptionOID;
            private readonly string _digestOID;
            private readonly Func<byte[], string, string, byte[]> _sign;

            public CallbackSignatureFactory(string encryptionOID, string digestOID, Func<byte[], string, string, byte[]> sign)
            {
                _encryptionOID = encryptionOID;
                _digestOID = digestOID;
                _sign = sign;
            }

            public object AlgorithmDetails
            {
                get
                {
                    // Only RSA with SHA-256 or SHA-1 maps to an identifier, each with DER NULL
                    // parameters.
                    if (_encryptionOID == CmsSignedGenerator.EncryptionRsa && _digestOID == CmsSignedGenerator.DigestSha256)
                        return new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha256WithRsaEncryption, DerNull.Instance);

                    if (_encryptionOID == CmsSignedGenerator.EncryptionRsa && _digestOID == CmsSignedGenerator.DigestSha1)
                        return new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha1WithRsaEncryption, DerNull.Instance);

                    throw new NotSupportedException($"Algorithm {_encryptionOID}/{_digestOID} is not supported.");
                }
            }

            /// <summary>
            /// Each call gets a new calculator, so every signature has its own buffer.
            /// </summary>
            public IStreamCalculator CreateCalculator() => new CallbackCalculator(this);

            private class CallbackCalculator : IStreamCalculator
            {
                private readonly CallbackSignatureFactory _factory;
                /// <summary>
                /// Collects everything the generator writes, which is the encoded signed attributes
                /// rather than a digest, so the callback must hash the data itself.
                /// </summary>
                private readonly MemoryStream _buffer = new MemoryStream();

                public CallbackCalculator(CallbackSignatureFactory factory)
                {
                    _factory = factory;
                }

                public Stream Stream => _buffer;

                /// <summary>
                /// The whole buffer is passed in one call, so the callback runs once per signature.
                /// </summary>
                public object GetResult() => new SignatureResult(_factory._sign(_buffer.ToArray(), _factory._encryptionOID, _factory._digestOID));
            }
        }

        private class SignatureResult : IBlockResult
        {
            private readonly byte[] _signature;

            public SignatureResult(byte[] signature)
            {
                _signature = signature;
            }

            public byte[] Collect() => _signature;

            /// <summary>
            /// Copies the entire signature starting at offset and returns its length; destination
            /// needs that many bytes free from offset, or Array.Copy throws.
            /// </summary>
            public int Collect(byte[] destination, int offset)
            {
                Array.Copy(_signature, 0, destination, offset, _signature.Length);
                return _signature.Length;
            }
        }
    }
}
