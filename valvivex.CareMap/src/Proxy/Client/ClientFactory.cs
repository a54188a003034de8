/*
 * Lazily created, process-wide factory that hands out a new SoapClient on each CreateClient call,
 * optionally bound to a client certificate.
 */
namespace valvivex.CareMap.Proxy.Client
{
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Thread-safe singleton <see cref="IClient"/> factory.
    /// </summary>
    public class ClientFactory
    {
        private static readonly object SyncRoot = new object();
        private static volatile ClientFactory _current;

        private ClientFactory()
        {
            
        }

        // Singleton class
        // ReSharper disable once InconsistentlySynchronizedField
        public static ClientFactory Current
        {
            get
            {
                // Double-checked locking: the volatile field lets the unlocked read skip the lock
                // once the instance is set, and the second check inside the lock stops two racing
                // threads from each creating one.
                if (_current == null)
                {
                    lock (SyncRoot)
                    {
                        if (_current == null)
                            _current = new ClientFactory();
                    }
                }
                return _current;
            }
        }

        public IClient CreateClient(X509Certificate2 certificate = null)
        {
            return new SoapClient(certificate);
        }
    }
}
