/*
 * Defines settings access: the subject names of the signing and authentication certificates kept
 * per fiscal code, a reset whose code defaults to empty, and the port and application id.
 */
namespace valvivex.CareMap.Proxy.Client
{
    public interface IConfiguration
    {
        string GetSignCertificate(string codiceFiscale);

        string GetAuthCertificate(string codiceFiscale);

        void SetAuthCertificate(string codiceFiscale, string subjectName);

        void SetSignCertificate(string codiceFiscale, string subjectName);

        void ResetCertificate(string codiceFiscale = "");
        int GetPort();
        string GetApplicationId();
    }
}
