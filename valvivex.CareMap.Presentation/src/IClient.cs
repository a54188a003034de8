/*
 * Declares a client contract that gets tokens and fetches or imports patients, passing username
 * and password on every call.
 */
using System.Threading.Tasks;

namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Interfaccia per client
    /// </summary>
    public interface IClient
    {
        string GetToken(string username, string password, string cartellaClinica, string versione);
        /// <summary>
        /// Both cartella clinica arguments default to null, so callers may omit them.
        /// </summary>
        Task<string> GetTokenAsync(string username, string password, string codiceCartellaClinica = null, string versioneCartellaClinica = null);
        Task<PatientSOAP> GetInfoPaziente(string codiceFiscaleAssistito, string username, string password);
        Task PazienteDaPCP(string pcpBase64, string username, string password);
    }
}
