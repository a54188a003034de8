/*
 * Passes lookups to SistServiceRegistryLive unchanged, but rewrites each resolved endpoint so that
 * only its path is kept, under the SistDevelopmentBaseUrl setting read once in the constructor.
 */
using System;
using System.Configuration;

namespace valvivex.CareMap.Proxy.Client
{
    /// <summary>
    /// The live SIST table with its endpoints moved under the SistDevelopmentBaseUrl setting.
    /// </summary>
    public class SistServiceRegistryDevelopment : IServiceRegistry
    {
        private readonly SistServiceRegistryLive live = new SistServiceRegistryLive();
        private readonly string baseUrl;

        public SistServiceRegistryDevelopment()
        {
            baseUrl = ConfigurationManager.AppSettings["SistDevelopmentBaseUrl"]?.TrimEnd('/')
                ?? throw new ConfigurationErrorsException("Missing appSetting SistDevelopmentBaseUrl");
        }

        public bool Exist(string asl, string serviceIdentifier)
        {
            return live.Exist(asl, serviceIdentifier);
        }

        public Tuple<string, string> Resolve(string asl, string serviceIdentifier)
        {
            var record = live.Resolve(asl, serviceIdentifier);
            if (record.Item1 == null)
                return record;
            return new Tuple<string, string>(baseUrl + new Uri(record.Item1).AbsolutePath, record.Item2);
        }
    }
}
