/*
 * Returns the certificate helper that matches the running Windows version, through one lazily
 * created factory instance.
 */
using valvivex.CareMap.Core.Commons;

namespace valvivex.CareMap.Core.Client.Security.SSLCertificate
{
    public class SSLCertificateFactory
    {
        /// <summary>
        /// volatile together with the second null check inside the lock ensures that only one
        /// instance is created when several threads read Current at once, and that readers see it
        /// fully constructed.
        /// </summary>
        private static volatile SSLCertificateFactory current;

        static readonly object SyncRoot = new object();
        private SSLCertificateFactory()
        {
        }

        public static SSLCertificateFactory Current
        {
            get
            {
                if (current == null)
                {
                    lock (SyncRoot)
                    {
                        if (current == null)
                        {
                            current = new SSLCertificateFactory();
                        }
                    }
                }
                return current;
            }
        }

        /// <summary>
        /// Only Windows 10 gets a helper, built with an empty port and application id; Windows 7,
        /// Windows 8 and any other type return null, so callers have to check for null.
        /// </summary>
        public CertificateBase Create()
        {
            switch (OperatingSystem.OSType())
            {
                case OperatingSystem.OperatingSystemType.Win10:
                    return new Windows10Certificate("", "");
                case OperatingSystem.OperatingSystemType.Win7:
                case OperatingSystem.OperatingSystemType.Win8:
                default:
                    return null;
            }
        }
    }
}
