/*
 * Converts between digest names, their dotted OIDs and BouncyCastle digest objects; the nested OID
 * class converts between short names and the OIDs of CMS attributes and content types. Cades uses
 * GetDigestName and GenerateDigest to hash and sign, GetDigestOid for the algorithm field of the
 * V2 signing-certificate attribute, and GetDOI for attribute keys and types. The digest methods
 * cover SHA-1 and SHA-256 only and throw InvalidCipherTextException on anything else. The OID
 * lookups return null or a fallback string instead.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Asn1;

namespace valvivex.SignatureUtilities.CAdES
{
    /// <summary>
    /// Has only static members and keeps no state, so calls are independent and can come in any
    /// order.
    /// </summary>
    public class CryptoUtils
    {
        /// <summary>
        /// Obitiene el nombre del OID
        /// </summary>
        /// <param name="digestOid"></param>
        /// <returns></returns>
        public static string GetDigestName(string digestOid)
        {
            // Matches the exact dotted string and returns names without hyphens, a form that both
            // GenerateDigest and Cades.GetHashAlgorithmName accept. Example:
            // "2.16.840.1.101.3.4.2.1" gives "SHA256", which then selects Sha256Digest.
            switch (digestOid)
            {
                case "1.3.14.3.2.26":
                    return "SHA1";
                case "2.16.840.1.101.3.4.2.1":
                    return "SHA256";
                // Any other OID, such as a SHA-384 or SHA-512 one, throws here, so a signature
                // that asks for those fails before any hashing.
                default:
                    throw new InvalidCipherTextException("OID invalido");
            }
        }

        /// <summary>
        /// Obtiene el OID del nombre del digest
        /// </summary>
        /// <param name="digestAlg"></param>
        /// <returns></returns>
        public static string GetDigestOid(string digestAlg)
        {
            // Accepts the plain and the hyphenated spelling but is case-sensitive. "SHA-256" and
            // "SHA256" give the same OID, while "sha256" throws.
            switch (digestAlg)
            {
                case "SHA-1":
                case "SHA1":
                    return "1.3.14.3.2.26";
                case "SHA256":
                case "SHA-256":
                    return "2.16.840.1.101.3.4.2.1";
                default:
                    throw new InvalidCipherTextException("Algoritmo invalido");
            }
        }

        /// <summary>
        /// Generea el Digester para el nombre dado
        /// </summary>
        /// <param name="digestAlg"></param>
        /// <returns></returns>
        public static IDigest GenerateDigest(string digestAlg)
        {
            // Returns a new digest object on each call, so callers never share hashing state;
            // spellings and case rules are the same as in GetDigestOid.
            switch (digestAlg)
            {
                case "SHA-1":
                case "SHA1":
                    // Sha1Digest yields 20 bytes and Sha256Digest 32, which sets the size of the
                    // buffer Cades.CreateDigest allocates.
                    return new Sha1Digest();
                case "SHA256":
                case "SHA-256":
                    return new Sha256Digest();
                default:
                    throw new InvalidCipherTextException("Algoritmo invalido");
            }
        }

        /// <summary>
        /// Contiene la lista de OIDs
        /// </summary>
        public static class OID
        {
            /// <summary>
            /// Obtiene el DOID para el OID
            /// </summary>
            /// <param name="cad"></param>
            /// <returns></returns>
            public static DerObjectIdentifier GetDOI(string cad)
            {
                // Builds a new DerObjectIdentifier on every call. Cades still finds these as equal
                // Hashtable keys because BouncyCastle compares identifiers by value. Names must
                // match exactly and case-sensitively, including spellings such as
                // "content-time-Stamp".
                switch (cad)
                {
                    case "messageDigest":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.4");
                    case "contentType":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.3");
                    case "signingTime":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.5");
                    case "counterSignature":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.6");
                    case "signingCertificate":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.12");
                    case "timeStampToken":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.14");
                    case "commitmentType":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.16");
                    case "revocationRefs":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.22");
                    case "xolidoRevocationRef":
                        return new DerObjectIdentifier("1.3.6.1.4.1.35788.1.1.1.1");
                    case "xolidoRevocationVals":
                        return new DerObjectIdentifier("1.3.6.1.4.1.35788.1.1.1.2");
                    case "xolidoRevInfoSigned":
                        return new DerObjectIdentifier("1.3.6.1.4.1.35788.1.1.1.3");
                    case "xolidoRevInfoPDFSigned":
                        return new DerObjectIdentifier("1.3.6.1.4.1.35788.1.1.1.4");
                    case "xolidoSignVersion":
                        return new DerObjectIdentifier("1.3.6.1.4.1.35788.1.1.1.100");
                    case "certificateValues":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.23");
                    case "revocationValues":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.24");
                    case "escTimeStamp":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.25");
                    case "certificateRefs":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.21");
                    case "signingCertificateV2":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.47");
                    case "otherSigCert":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.19");
                    case "content-time-Stamp":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.20");
                    case "idSigningPolicy":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.15");
                    case "archiveTimestampV2":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.48");
                    case "archiveTimeStamp":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.2.27");
                    case "revocationInfoArchival":
                        return new DerObjectIdentifier("1.2.840.113583.1.1.8");
                    case "contentInfo":
                        return new DerObjectIdentifier("1.2.840.113549.1.9.16.1.6");
                    // This is the identifier Cades puts in the contentType attribute, marking the
                    // signed content as plain data.
                    case "data":
                        return new DerObjectIdentifier("1.2.840.113549.1.7.1");
                    case "signedData":
                        return new DerObjectIdentifier("1.2.840.113549.1.7.2");
                    case "envelopedData":
                        return new DerObjectIdentifier("1.2.840.113549.1.7.3");
                    case "digestedData":
                        return new DerObjectIdentifier("1.2.840.113549.1.7.5");
                    case "encryptedData":
                        return new DerObjectIdentifier("1.2.840.113549.1.7.6");
                    // Unknown names give null rather than an exception; a null used as a Hashtable
                    // key makes Add throw ArgumentNullException.
                    default:
                        return null;

                }
            }
            /// <summary>
            /// Obtiene el nombre de OID para el ID
            /// </summary>
            /// <param name="doi"></param>
            /// <returns></returns>
            public static string GetName(DerObjectIdentifier doi)
            {
                // Reverses GetDOI over the same list, keyed on the dotted Id, so a new entry must
                // go into both switches to round-trip. Example: GetName(GetDOI("signingTime"))
                // returns "signingTime".
                switch (doi.Id)
                {
                    case "1.2.840.113549.1.9.4":
                        return "messageDigest";
                    case "1.2.840.113549.1.9.3":
                        return "contentType";
                    case "1.2.840.113549.1.9.5":
                        return "signingTime";
                    case "1.2.840.113549.1.9.6":
                        return "counterSignature";
                    case "1.2.840.113549.1.9.16.2.12":
                        return "signingCertificate";
                    case "1.2.840.113549.1.9.16.2.14":
                        return "timeStampToken";
                    case "1.2.840.113549.1.9.16.2.16":
                        return "commitmentType";
                    case "1.2.840.113549.1.9.16.2.22":
                        return "revocationRefs";
                    case "1.3.6.1.4.1.35788.1.1.1.1":
                        return "xolidoRevocationRef";
                    case "1.3.6.1.4.1.35788.1.1.1.2":
                        return "xolidoRevocationVals";
                    case "1.3.6.1.4.1.35788.1.1.1.3":
                        return "xolidoRevInfoSigned";
                    case "1.3.6.1.4.1.35788.1.1.1.4":
                        return "xolidoRevInfoPDFSigned";
                    case "1.3.6.1.4.1.35788.1.1.1.100":
                        return "xolidoSignVersion";
                    case "1.2.840.113549.1.9.16.2.23":
                        return "certificateValues";
                    case "1.2.840.113549.1.9.16.2.24":
                        return "revocationValues";
                    case "1.2.840.113549.1.9.16.2.25":
                        return "escTimeStamp";
                    case "1.2.840.113549.1.9.16.2.21":
                        return "certificateRefs";
                    case "1.2.840.113549.1.9.16.2.47":
                        return "signingCertificateV2";
                    case "1.2.840.113549.1.9.16.2.19":
                        return "otherSigCert";
                    case "1.2.840.113549.1.9.16.2.20":
                        return "content-time-Stamp";
                    case "1.2.840.113549.1.9.16.2.15":
                        return "idSigningPolicy";
                    case "1.2.840.113549.1.9.16.2.48":
                        return "archiveTimestampV2";
                    case "1.2.840.113549.1.9.16.2.27":
                        return "archiveTimeStamp";
                    case "1.2.840.113583.1.1.8":
                        return "revocationInfoArchival";
                    case "1.2.840.113549.1.9.16.1.6":
                        return "contentInfo";
                    case "1.2.840.113549.1.7.1":
                        return "data";
                    case "1.2.840.113549.1.7.2":
                        return "signedData";
                    case "1.2.840.113549.1.7.3":
                        return "envelopedData";
                    case "1.2.840.113549.1.7.5":
                        return "digestedData";
                    case "1.2.840.113549.1.7.6":
                        return "encryptedData";
                    // OIDs not in the list give this fixed text instead of an exception, so
                    // callers must compare against it to detect them.
                    default:
                        return "OID non registrato";

                }
            }
            /// <summary>
            /// Obtiene el nombre de OID para el ID
            /// </summary>
            /// <param name="idSt"></param>
            /// <returns></returns>
            public static string GetName(string idSt)
            {
                // Parses the dotted string into an identifier first, so malformed input fails in
                // the DerObjectIdentifier constructor before any lookup.
                return GetName(new DerObjectIdentifier(idSt));
            }

        }
    }
}
