/*
 * Adds no members to ICertificateStorage; it only gives that same contract a separate type name.
 */
namespace valvivex.CareMap.Proxy.Client
{
    public interface IAuthCertificateStorage : ICertificateStorage
    {
    }
}
