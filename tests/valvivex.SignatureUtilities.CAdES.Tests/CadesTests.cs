/*
 * Tests the CAdES fluent API.
 * Sign().Document(...).WithCertificate(...).WithAttributes(...).Compute() yields an attached DER
 * p7m, and Verify().Document(...) checks it or returns its content. BouncyCastle inspects the
 * signature's algorithms and signed attribute OIDs. The openssl and certmgr command-line tools,
 * started through Run, cross-check the results and prepare certificates. Certificates come from a
 * PKCS#12 file beside the tests, from the user store, or from keys openssl makes during the test.
 * The tampering tests change single bytes of the DER and expect verification to fail or throw.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Pkcs;
using valvivex.SignatureUtilities.CAdES;
using Xunit;

namespace valvivex.SignatureUtilities.CAdES.Tests
{
    public class CadesTests
    {
        /// <summary>
        /// One folder per run holds the generated files and, through XDG_CONFIG_HOME, the
        /// configuration directory of this process and of every tool Run starts.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "cades-tests-" + Guid.NewGuid());
        private static readonly string PfxPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlaceholderClient.pfx");
        private static readonly byte[] Document = Encoding.UTF8.GetBytes("<ClinicalDocument>referto</ClinicalDocument>");

        static CadesTests()
        {
            Directory.CreateDirectory(Folder);
            // It is set in the static constructor so it is in place before any test touches a
            // certificate store. The certmgr tool writes into the same place because Run passes it
            // the same value.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
        }

        private static X509Certificate2 Certificate() => new X509Certificate2(PfxPath, "placeholder");

        private static string[] SignedAttributeOids(byte[] p7m)
        {
            // Exactly one signer is expected; Single throws otherwise.
            var signer = new CmsSignedData(p7m).GetSignerInfos().GetSigners().Cast<SignerInformation>().Single();
            Assert.Equal(CmsSignedGenerator.DigestSha256, signer.DigestAlgOid);
            Assert.Equal(PkcsObjectIdentifiers.Sha256WithRsaEncryption.Id, signer.EncryptionAlgOid);
            // The OIDs are sorted, so the expected arrays below are listed in that order and do
            // not depend on the order of the encoded attributes.
            return signer.SignedAttributes.ToAttributes().GetAttributes().Select(a => a.AttrType.Id).OrderBy(id => id).ToArray();
        }

        [Fact]
        public void Sign_WithCertificate_GivesAVerifiableAttachedCadesBes()
        {
            var p7m = Cades.Sign().Document(Document).WithCertificate(Certificate()).WithAttributes().Compute();

            // The plain WithAttributes() call yields five signed attributes. The next test shows
            // that passing true leaves out the 1.2.840.113549.1.9.16.2.12 one.
            Assert.Equal(new[] { "1.2.840.113549.1.9.16.2.12", "1.2.840.113549.1.9.16.2.47", "1.2.840.113549.1.9.3", "1.2.840.113549.1.9.4", "1.2.840.113549.1.9.5" }, SignedAttributeOids(p7m));
            Assert.True(Cades.Verify().Document(p7m).IsValid());
            // The content can be read back from a byte array or from a stream. Both give the
            // original bytes because the document is attached.
            Assert.Equal(Document, Cades.Verify().Document(new MemoryStream(p7m)).Content());

            var p7mPath = Path.Combine(Folder, "doc.p7m");
            var contentPath = Path.Combine(Folder, "content.bin");
            File.WriteAllBytes(p7mPath, p7m);
            // With -noverify, openssl checks the signature but not the certificate chain. The
            // content it extracts must equal the input.
            Assert.Equal(0, Run("openssl", $"cms -verify -noverify -inform DER -in {p7mPath} -out {contentPath}"));
            Assert.Equal(Document, File.ReadAllBytes(contentPath));
        }

        [Fact]
        public void Sign_FromPfxFileAndDocumentFile_OnlyV2DigestLeavesOutSigningCertificate()
        {
            var documentPath = Path.Combine(Folder, "doc.xml");
            File.WriteAllBytes(documentPath, Document);

            // Document and certificate both come from files here, and WithAttributes(true) leaves
            // out attribute 1.2.840.113549.1.9.16.2.12.
            var p7m = Cades.Sign().Document(documentPath).WithCertificate(PfxPath, "placeholder", X509KeyStorageFlags.DefaultKeySet).WithAttributes(true).Compute();

            Assert.DoesNotContain("1.2.840.113549.1.9.16.2.12", SignedAttributeOids(p7m));
            Assert.True(Cades.Verify().Document(p7m).IsValid());
            // A wrong password already fails inside WithCertificate, before Compute is reached.
            Assert.ThrowsAny<CryptographicException>(() => Cades.Sign().Document(Document).WithCertificate(PfxPath, "wrong", X509KeyStorageFlags.DefaultKeySet));
        }

        [Fact]
        public void Sign_BySubjectFromTheUserStore()
        {
            var certificate = Certificate();
            var cerPath = Path.Combine(Folder, "client.cer");
            File.WriteAllBytes(cerPath, certificate.Export(X509ContentType.Cert));
            // The certificate goes into the user's My store and its key is imported from the PFX,
            // so WithCertificate can find both by subject name.
            Assert.Equal(0, Run("certmgr", $"-add -c My {cerPath}"));
            Assert.Equal(0, Run("certmgr", $"-importKey -c -p placeholder My {PfxPath}"));

            var p7m = Cades.Sign().Document(Document).WithCertificate(certificate.Subject).WithAttributes().Compute();

            Assert.True(Cades.Verify().Document(p7m).IsValid());
        }

        [Fact]
        public void Verify_TamperedContentIsRejected()
        {
            var p7m = Cades.Sign().Document(Document).WithCertificate(Certificate()).WithAttributes().Compute();
            var at = IndexOf(p7m, Document);
            // XOR 0x20 flips one bit of the first content byte. Verification then throws a
            // CmsException naming message-digest instead of returning false.
            p7m[at] ^= 0x20;

            var error = Assert.Throws<CmsException>(() => Cades.Verify().Document(p7m).IsValid());
            Assert.Contains("message-digest", error.Message);
        }

        [Fact]
        public void Sign_TwoSignersWithOtherCertificatesEachSignWithTheirOwnKey()
        {
            var keyPath = Path.Combine(Folder, "other.key");
            var cerPath = Path.Combine(Folder, "other.pem");
            var pfxPath = Path.Combine(Folder, "other.pfx");
            // Creates a second self-signed RSA key and certificate valid for two days. They are
            // then packed into PKCS#12 with explicitly chosen PBE and MAC algorithms and the
            // password "other".
            Assert.Equal(0, Run("openssl", $"req -x509 -newkey rsa:2048 -nodes -keyout {keyPath} -out {cerPath} -subj /CN=Other -days 2"));
            Assert.Equal(0, Run("openssl", $"pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -in {cerPath} -inkey {keyPath} -out {pfxPath} -passout pass:other"));

            var first = Cades.Sign().Document(Document).WithCertificate(Certificate());
            // Both builders are set up before either one computes, so each Compute must use its
            // own certificate and key and not the last one configured.
            var second = Cades.Sign().Document(Document).WithCertificate(pfxPath, "other", X509KeyStorageFlags.DefaultKeySet);

            Assert.True(Cades.Verify().Document(first.WithAttributes().Compute()).IsValid());
            Assert.True(Cades.Verify().Document(second.WithAttributes().Compute()).IsValid());
        }

        [Fact]
        public void Verify_AValidCounterSignatureDoesNotHideAFailedSignature()
        {
            var p7m = Cades.Sign().Document(Document).WithCertificate(Certificate()).WithAttributes().Compute();
            // The last UTCTime is the signing time: a changed second leaves it well formed but breaks the signature.
            var at = Enumerable.Range(0, p7m.Length - 1).Last(i => p7m[i] == 0x17 && p7m[i + 1] == 0x0D) + 2 + 11;
            // Adding one modulo 10 keeps the byte a digit: '7' becomes '8', and '9' becomes '0'.
            p7m[at] = (byte)('0' + (p7m[at] - '0' + 1) % 10);
            Assert.False(Cades.Verify().Document(p7m).IsValid());

            var store = new Pkcs12Store(new MemoryStream(File.ReadAllBytes(PfxPath)), "placeholder".ToCharArray());
            var alias = store.Aliases.Cast<string>().First(store.IsKeyEntry);
            var generator = new CmsSignedDataGenerator();
            // The counter-signer reuses the key and certificate from the PFX, so its signature
            // over the altered signer's value is itself valid.
            generator.AddSigner(store.GetKey(alias).Key, store.GetCertificate(alias).Certificate, CmsSignedGenerator.DigestSha256);
            var signedData = new CmsSignedData(p7m);
            var signer = signedData.GetSignerInfos().GetSigners().Cast<SignerInformation>().Single();
            var counterSigned = SignerInformation.AddCounterSigners(signer, generator.GenerateCounterSigners(signer));
            var withCounterSignature = CmsSignedData.ReplaceSigners(signedData, new SignerInformationStore(counterSigned)).GetEncoded();

            // The valid counter-signature must not make the altered primary signature pass.
            Assert.False(Cades.Verify().Document(withCounterSignature).IsValid());
        }

        /// <summary>
        /// Compares the needle at each start position in turn; First throws if no position matches.
        /// </summary>
        private static int IndexOf(byte[] haystack, byte[] needle) =>
            Enumerable.Range(0, haystack.Length - needle.Length).First(i => haystack.Skip(i).Take(needle.Length).SequenceEqual(needle));

        /// <summary>
        /// Runs a tool with the test folder as XDG_CONFIG_HOME and returns only its exit code. Both
        /// redirected streams are read to the end before WaitForExit.
        /// </summary>
        private static int Run(string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Folder;
            using (var process = Process.Start(start))
            {
                process.StandardOutput.ReadToEnd();
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
