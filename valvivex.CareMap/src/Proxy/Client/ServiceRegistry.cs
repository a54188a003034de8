using System;

namespace valvivex.CareMap.Proxy.Client
{
    /// <summary>
    /// The registry of a region, as its factory gives it for the configured Environment.
    /// </summary>
    public class ServiceRegistry : IServiceRegistry
    {
        private readonly IServiceRegistry inner;

        public ServiceRegistry(string region)
        {
            inner = ServiceRegistryFactoryBase.GetFactory(region).Get();
        }

        public bool Exist(string asl, string serviceIdentifier) => inner.Exist(asl, serviceIdentifier);

        public Tuple<string, string> Resolve(string asl, string serviceIdentifier) => inner.Resolve(asl, serviceIdentifier);
    }
}
