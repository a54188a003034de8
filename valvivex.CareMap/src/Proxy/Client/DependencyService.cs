/*
 * Minimal service locator. Interfaces are registered either to a ready instance or to an
 * implementation type, and Get builds a type registration through its largest constructor,
 * resolving each parameter recursively from the other registrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace valvivex.CareMap.Proxy.Client
{
    public static class DependencyService
    {
        private static readonly object SyncObj = new object();
        private static readonly IDictionary<Type, Type> Services = new Dictionary<Type, Type>();
        private static readonly IDictionary<Type, object> InstanceServices = new Dictionary<Type, object>();
        /// <summary>
        /// Holds only the objects built during the current top-level Get. Within one resolution, an
        /// interface needed by several constructors therefore gets a single instance, while
        /// separate Get calls build new ones.
        /// </summary>
        private static readonly IDictionary<Type, object> CachedInstances = new Dictionary<Type, object>();
        public static TInterface Get<TInterface>()
        {
            lock (SyncObj)
            {
                CachedInstances.Clear();
                return (TInterface)Get(typeof(TInterface));
            }
        }
        private static object Get(Type interfaceType)
        {
            if (CachedInstances.Any(s => s.Key.Equals(interfaceType)))
            {
                return CachedInstances.First(s => s.Key.Equals(interfaceType)).Value;
            }
            // if a service is registered as instance then return it
            if (InstanceServices.Any(s => s.Key.Equals(interfaceType)))
            {
                // Instance registrations win over type registrations for the same interface.
                return InstanceServices.First(s => s.Key.Equals(interfaceType)).Value;
            }
            // if a service is registered with its type then instantiate by constructor dependency injection
            if (Services.Any(s => s.Key.Equals(interfaceType)))
            {
                var type = Services.FirstOrDefault(s => s.Key.Equals(interfaceType)).Value;
                // Uses the constructor with the most parameters. For example, with constructors ()
                // and (IA, IB), the two-parameter one is chosen and IA and IB are resolved first.
                var parameters = type.GetConstructors().OrderByDescending(ci => ci.GetParameters().Length).Select(ci => ci.GetParameters()).First();
                var parameterInstance = new object[parameters.Length];
                for (var i = 0; i < parameters.Length; i++)
                {
                    parameterInstance[i] = Get(parameters[i].ParameterType);
                }
                var instance = Activator.CreateInstance(type, parameterInstance);
                CachedInstances.Add(interfaceType, instance);
                return instance;
            }
            // An unregistered interface resolves to null, so a constructor parameter with no
            // registration receives null.
            return null;
        }
        public static void Set<TInterface, TImpl>() where TImpl : TInterface
        {
            // Uses Dictionary.Add, so registering the same interface twice throws.
            Services.Add(typeof(TInterface), typeof(TImpl));
        }
        public static void Set<TInterface, TImpl>(TImpl instance) where TImpl : TInterface
        {
            InstanceServices.Add(typeof(TInterface), instance);
        }
    }
}
