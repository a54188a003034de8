/*
 * Picks the service registry factory for a region, keeping one factory object per region in a
 * static dictionary that is filled on first request.
 */
using System.Collections.Generic;
using valvivex.CareMap.Core.Utils;

namespace valvivex.CareMap.Proxy.Client
{
    using System.Security.Cryptography.X509Certificates;

	public abstract class ServiceRegistryFactoryBase : IServiceRegistryFactory
	{
		public abstract IServiceRegistry Get();

	    private static IDictionary<string, IServiceRegistryFactory> instances = new Dictionary<string, IServiceRegistryFactory>();

        public static IServiceRegistryFactory GetFactory(string region)
		{
			// LOMBARDIA gets the SISS factory. Any other code, null included, gets the SIST
			// factory, which is cached under the PUGLIA key.
			if (region == CodiciIstatRegioni.LOMBARDIA)
			{
				return GetSISS();
			}
			return GetSIST();
		}

		
		private static SISSServiceRegistryFactory GetSISS()
		{
            // Adds the factory only when it is absent, so every later call returns the same
            // instance.
            if (!instances.ContainsKey(CodiciIstatRegioni.LOMBARDIA))
            {
                instances.Add(CodiciIstatRegioni.LOMBARDIA, new SISSServiceRegistryFactory());
            }

            return (SISSServiceRegistryFactory) instances[CodiciIstatRegioni.LOMBARDIA];
		}

		private static SistServiceRegistryFactory GetSIST()
		{
            if (!instances.ContainsKey(CodiciIstatRegioni.PUGLIA))
            {
                instances.Add(CodiciIstatRegioni.PUGLIA, new SistServiceRegistryFactory());
            }
            return (SistServiceRegistryFactory)instances[CodiciIstatRegioni.PUGLIA];
		}
	}
}
