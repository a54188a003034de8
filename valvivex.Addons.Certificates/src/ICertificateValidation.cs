using System.Security.Cryptography.X509Certificates;

namespace valvivex.Addons.Certificates
{
    /// <summary>
    /// Interfaccia che definisce il comportamento del validatore di certificati.
    /// </summary>
    public interface ICertificateValidation
    {
        /// <summary>
        /// Verifica dello stato di un certificato
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        bool IsValid(X509Certificate2 certificate);
    }
}
