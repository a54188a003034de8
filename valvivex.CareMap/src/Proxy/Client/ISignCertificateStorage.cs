/*
 * Adds no members to ICertificateStorage; it gives that same contract another separate type name.
 */
namespace valvivex.CareMap.Proxy.Client
{
    public interface ISignCertificateStorage : ICertificateStorage
    {
    }
}
