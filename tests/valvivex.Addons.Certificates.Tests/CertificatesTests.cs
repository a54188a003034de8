/*
 * Tests the certificate library against its embedded catalogues and the Mono user stores. The
 * GetCertificate overloads pick entries by scope, context, subsystem, software, format and
 * environment, and throw CertificatoNonTrovatoException when nothing matches. Catalog reads
 * embedded lists by resource name, and Storage installs the root authority into CurrentUser Root.
 * CurrentUserCertificate and LocalStore save to and query CurrentUser My. The static constructor
 * must run before any store opens, so each run writes into a fresh temporary folder, and the
 * Single and Empty checks on the stores rely on that folder starting empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using valvivex.Addons.Certificates;
using valvivex.Addons.Certificates.Cryptography;
using valvivex.Addons.Certificates.Exceptions;
using Xunit;

namespace valvivex.Addons.Certificates.Tests
{
    public class CertificatesTests
    {
        /// <summary>
        /// Full distinguished name of the client entry, the one that carries a private key.
        /// </summary>
        private const string ClientSubject = "CN=Placeholder Client, O=valvivex test";

        // The Mono user stores live under XDG_CONFIG_HOME: point it at a private folder before any store is opened.
        static CertificatesTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "certs-tests-" + Guid.NewGuid()));
        }

        private static byte[] ClientPfx()
        {
            // Reads the client PFX embedded in the library assembly and returns a new byte array
            // on each call. Its password is "placeholder", as the save test shows.
            using (var stream = typeof(Storage).Assembly.GetManifestResourceStream("valvivex.Addons.Certificates.Storage.Sogei.PlaceholderClient.pfx"))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        [Fact]
        public void GetCertificate_EachOverloadPicksTheEntryOfItsScope()
        {
            var encryption = Storage.GetCertificate(ScopeOfUse.Encryption, BoundedContext.Generic, Subsystem.Sogei, EnvironmentType.Production);
            Assert.Equal("CN=Placeholder Encryption, O=valvivex test", encryption.Subject);
            Assert.False(encryption.HasPrivateKey);
            // For this certificate the DER overload finds the same entry as the plain overload.
            Assert.Equal(encryption, Storage.GetCertificate(ScopeOfUse.Encryption, BoundedContext.Generic, Subsystem.Sogei, CertificateFormat.Der, EnvironmentType.Production));

            // A software or context that no entry has does not narrow; the format overload retries without context.
            var client = Storage.GetCertificate(ScopeOfUse.MutualAuthentication, BoundedContext.PTe, Subsystem.Sogei, SoftwareType.DFD, EnvironmentType.Production);
            Assert.Equal(ClientSubject, client.Subject);
            Assert.True(client.HasPrivateKey);
            Assert.Equal(client, Storage.GetCertificate(ScopeOfUse.MutualAuthentication, BoundedContext.Dema, Subsystem.Sogei, CertificateFormat.Pfx, EnvironmentType.Production));
        }

        [Fact]
        public void GetCertificate_OtherSubsystemsFallBackToTheSogeiCatalogue()
        {
            // Asking for a different subsystem still yields the same client certificate.
            Assert.Equal(ClientSubject, Storage.GetCertificate(ScopeOfUse.MutualAuthentication, BoundedContext.Generic, Subsystem.Lombardia, EnvironmentType.Production).Subject);
        }

        [Fact]
        public void GetCertificateFilterByName_MatchesACaseInsensitivePrefix()
        {
            // The lowercase fragment matches the start of "Placeholder Client" whatever the case.
            // A name that no entry starts with throws rather than returning null.
            var client = Storage.GetCertificateFilterByName("placeholdercl", ScopeOfUse.MutualAuthentication, BoundedContext.Generic, Subsystem.Sogei, EnvironmentType.Production);
            Assert.True(client.HasPrivateKey);
            Assert.Throws<CertificatoNonTrovatoException>(() => Storage.GetCertificateFilterByName("Other", ScopeOfUse.MutualAuthentication, BoundedContext.Generic, Subsystem.Sogei, EnvironmentType.Production));
        }

        [Fact]
        public void GetCertificate_NoMatchingEntryGivesCertificatoNonTrovato()
        {
            // Production has an encryption entry but Staging has none. The test pins the exact
            // message and the NullReferenceException inner exception that the code raises.
            var error = Assert.Throws<CertificatoNonTrovatoException>(() => Storage.GetCertificate(ScopeOfUse.Encryption, BoundedContext.Generic, Subsystem.Sogei, EnvironmentType.Staging));
            Assert.Equal("Il certifcato valvivex.Addons.Certificates.Storage.. non trovato", error.Message);
            Assert.IsType<NullReferenceException>(error.InnerException);
            // No encryption entry answers to the PFX format, so the format overload throws as
            // well.
            Assert.Throws<CertificatoNonTrovatoException>(() => Storage.GetCertificate(ScopeOfUse.Encryption, BoundedContext.Generic, Subsystem.Sogei, CertificateFormat.Pfx, EnvironmentType.Production));
        }

        [Fact]
        public void Catalog_ReadsEmbeddedListsAndRejectsMissingOnes()
        {
            // The first list holds two entries. The authority list holds one entry, bound to the
            // Root store. A name with no embedded list throws CatalogoNonTrovatoException.
            Assert.Equal(2, Catalog<Certificate>.Get("Storage.Sogei.Configuration").Count());
            Assert.Equal(StoreName.Root, Catalog<CertificationAuthority>.Get("Storage.Sogei.CertificationAuthority.Configuration").Single().StoreName);
            Assert.Throws<CatalogoNonTrovatoException>(() => Catalog<Certificate>.Get("Storage.Puglia.Configuration"));
        }

        [Fact]
        public void InstallTrustedRootCertification_AddsTheAuthorityOnce()
        {
            // Puglia has no authority list (see the catalogue test), so installing for it adds
            // nothing and does not throw.
            Storage.InstallTrustedRootCertification(Subsystem.Puglia);
            Assert.Empty(LocalStore.GetCertificates(StoreName.Root, StoreLocation.CurrentUser, "Placeholder Root"));

            // The async install is not awaited, so the loop polls for up to 50 × 100 ms = 5 s
            // until the root appears.
            Storage.InstallTrustedRootCertificationAsync(Subsystem.Sogei);
            for (var i = 0; i < 50 && LocalStore.GetCertificates(StoreName.Root, StoreLocation.CurrentUser, "Placeholder Root").Count == 0; i++)
                Thread.Sleep(100);
            // A second, synchronous install of the same authority must not add a duplicate, which
            // is why Single is asserted below.
            Storage.InstallTrustedRootCertification(Subsystem.Sogei);

            Assert.Single(LocalStore.GetCertificates(StoreName.Root, StoreLocation.CurrentUser, "Placeholder Root"));
        }

        [Fact]
        public void CurrentUserAndLocalStore_SaveThenQuery()
        {
            // A wrong password throws a CryptographicException or a subclass of it. TryGet reports
            // a miss with false and a null out value instead of throwing.
            Assert.ThrowsAny<CryptographicException>(() => CurrentUserCertificate.Save(ClientPfx(), "wrong"));
            Assert.False(CurrentUserCertificate.TryGet("CN=nobody", out var none));
            Assert.Null(none);

            CurrentUserCertificate.Save(ClientPfx(), "placeholder");

            Assert.True(CurrentUserCertificate.Exists(ClientSubject));
            Assert.True(CurrentUserCertificate.TryGet(ClientSubject, out var client));
            Assert.Equal(client, CurrentUserCertificate.Get(ClientSubject));
            // The general store query finds the saved certificate again by its thumbprint.
            Assert.Equal(client, LocalStore.GetCertificate(StoreName.My, StoreLocation.CurrentUser, X509FindType.FindByThumbprint, client.Thumbprint));
            // With a key-usage filter, DigitalSignature matches the client, while NonRepudiation
            // returns null rather than throwing.
            Assert.Equal(client, LocalStore.GetCertificate(StoreName.My, StoreLocation.CurrentUser, X509FindType.FindBySubjectName, X509KeyUsageFlags.DigitalSignature, "Placeholder Client"));
            Assert.Null(LocalStore.GetCertificate(StoreName.My, StoreLocation.CurrentUser, X509FindType.FindBySubjectName, X509KeyUsageFlags.NonRepudiation, "Placeholder Client"));
            Assert.Single(LocalStore.GetCertificates(StoreName.My, StoreLocation.CurrentUser, "Placeholder Root"));
            Assert.Single(LocalStore.GetUserCertificates(StoreName.My, StoreLocation.CurrentUser, "Placeholder Client", "Placeholder Root"));
            // The second name decides the result: "Other CA" leaves nothing.
            Assert.Empty(LocalStore.GetUserCertificates(StoreName.My, StoreLocation.CurrentUser, "Placeholder Client", "Other CA"));
        }

        [Fact]
        public void KeyUsageHasUsage_AnyRequestedBitIsEnough()
        {
            var client = new X509Certificate2(ClientPfx(), "placeholder");
            // KeyEncipherment is enough even though CrlSign is missing, because any one requested
            // bit counts. KeyCertSign on its own is absent.
            Assert.True(LocalStore.KeyUsageHasUsage(client, X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.CrlSign));
            Assert.False(LocalStore.KeyUsageHasUsage(client, X509KeyUsageFlags.KeyCertSign));
        }

        [Fact]
        public void RsaCryptography_SignsWithSha256()
        {
            var client = Storage.GetCertificate(ScopeOfUse.MutualAuthentication, BoundedContext.Generic, Subsystem.Sogei, EnvironmentType.Production);
            var signature = RsaCryptography.Sign("ricetta 123", client);

            // 344 Base64 characters are 86 groups of four, which is 258 bytes minus 2 padding, so
            // 256 bytes: the size of an RSA signature from a 2048-bit key. VerifyData then checks
            // SHA-256 with PKCS#1 padding over the ASCII bytes.
            Assert.Equal(344, signature.Length);
            Assert.True(client.GetRSAPublicKey().VerifyData(Encoding.ASCII.GetBytes("ricetta 123"), Convert.FromBase64String(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }
    }
}
