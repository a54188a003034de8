using System.Security.Cryptography.X509Certificates;

namespace valvivex.Addons.Certificates
{
    /// <summary>
    /// Works on the personal store of the current user. Lookups go by subject distinguished name
    /// and return the first match.
    /// </summary>
    public static class CurrentUserCertificate
    {
        /// <summary>
        /// Restituisce il certificato dell'archivio personale
        /// dell'utente corrente cercandolo per subject
        /// distinguished name.
        /// </summary>
        public static X509Certificate2 Get(string subjectName)
        {
            // Returns null both when nothing matches and when the store could not be read.
            // LocalStore logs the error.
            return LocalStore.GetCertificate(StoreName.My, StoreLocation.CurrentUser, X509FindType.FindBySubjectDistinguishedName, subjectName);
        }

        /// <summary>
        /// Salva il certificato nell'archivio personale
        /// dell'utente corrente a partire dalla forma
        /// compatta.
        /// </summary>
        /// <param name="password">La password che protegge la chiave privata. Indicare null se non protetta.</param>
        public static void Save(byte[] certificate, string password)
        {
            // This constructor throws on bad data or a wrong password. AddCertificate catches
            // nothing, so errors reach the caller.
            LocalStore.AddCertificate(StoreName.My, StoreLocation.CurrentUser, new X509Certificate2(certificate, password));
        }

        /// <summary>
        /// Prova a restituire il certificato, restituisce
        /// true se lo trova, false altrimenti.
        /// </summary>
        /// <param name="certificate2">Indica il certificato se trovato, null altrimenti</param>
        public static bool TryGet(string subjectName, out X509Certificate2 certificate2)
        {
            // Uses the same lookup as Get, so a store failure also gives false.
            certificate2 = LocalStore.GetCertificate(StoreName.My, StoreLocation.CurrentUser, X509FindType.FindBySubjectDistinguishedName, subjectName);

            return certificate2 != null;
        }

        /// <summary>
        /// Restituisce true se esite il certificato
        /// </summary>
        public static bool Exists(string subjectName)
        {
            // Expired certificates count, because the search is not limited to valid ones.
            return LocalStore.GetCertificate(StoreName.My, StoreLocation.CurrentUser, X509FindType.FindBySubjectDistinguishedName, subjectName) != null;
        }
    }
}
