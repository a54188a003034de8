using System.Collections.Generic;

namespace valvivex.CareMap.Proxy.Client
{
    using System.Security.Cryptography.X509Certificates;

	public abstract class ServiceRegistryFactoryBase : IServiceRegistryFactory
	{
		public abstract IServiceRegistry Get();

	    /// <summary>
	    /// Each factory is created once and reused for the life of the process.
	    /// </summary>
	    private static IDictionary<string, IServiceRegistryFactory> instances = new Dictionary<string, IServiceRegistryFactory>();

        /// <summary>
        /// Region "03" selects SISS. Any other value, including null, selects SIST, which is stored
        /// under "16" whatever region was asked.
        /// </summary>
        public static IServiceRegistryFactory GetFactory(string region)
		{
			if (region == "03")
			{
				return GetSISS();
			}
			return GetSIST();
		}

		
		private static SISSServiceRegistryFactory GetSISS()
		{
            if (!instances.ContainsKey("03"))
            {
                instances.Add("03", new SISSServiceRegistryFactory());
            }

            return (SISSServiceRegistryFactory) instances["03"];
		}

		private static SistServiceRegistryFactory GetSIST()
		{
            if (!instances.ContainsKey("16"))
            {
                instances.Add("16", new SistServiceRegistryFactory());
            }
            return (SistServiceRegistryFactory)instances["16"];
		}
	}
}
