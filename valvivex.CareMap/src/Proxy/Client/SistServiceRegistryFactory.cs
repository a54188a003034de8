/*
 * Chooses the SIST registry from the Environment app setting: development when it reads
 * development in any case, otherwise, even when missing, the live one.
 */
using System;

namespace valvivex.CareMap.Proxy.Client
{
    public class SistServiceRegistryFactory : ServiceRegistryFactoryBase
    {
        override public IServiceRegistry Get()
        {
            if (System.Configuration.ConfigurationManager.AppSettings["Environment"]?.ToLower() == "development")
            {
                return new SistServiceRegistryDevelopment();
            }
            return new SistServiceRegistryLive();
        }
    }
}
