/*
 * A factory supplies a registry that checks whether a service identifier exists for an asl value
 * and resolves it to a pair of strings.
 */
using System;

namespace valvivex.CareMap.Proxy.Client
{
    public interface IServiceRegistryFactory
    {
        IServiceRegistry Get();
    }
    public interface IServiceRegistry
    {
        bool Exist(string asl, string serviceIdentifier);
        Tuple<string, string> Resolve(string asl, string serviceIdentifier);
    }
}
