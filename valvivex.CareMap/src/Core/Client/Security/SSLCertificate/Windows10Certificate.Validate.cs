using System.Security.Cryptography.X509Certificates;

namespace valvivex.CareMap.Core.Client.Security.SSLCertificate
{
    public partial class Windows10Certificate
    {
        /// <summary>
        /// True when the certificate that Register installs is in place.
        /// </summary>
        public override bool Validate() => ExistsCertificate("VALVIVEX-CAREMAP", StoreName.My, StoreLocation.LocalMachine);
    }
}
