/*
 * One entry of the authority catalog; Configurations fills in Certificate after loading the
 * resource named by Name.
 */
using System.Security.Cryptography.X509Certificates;

namespace valvivex.Addons.Certificates
{
    public class CertificationAuthority
    {
        public string Name { get; set; }
        public StoreName StoreName { get; set; }
        public StoreLocation StoreLocation { get; set; }
        public X509Certificate2 Certificate { get; set; }
    }
}
