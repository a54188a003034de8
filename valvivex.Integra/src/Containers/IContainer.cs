/*
 * Declares a service container contract. Components are registered from an assembly directory
 * through a type filter. They are then resolved by type, key or configuration path, optionally
 * with constructor arguments. Instances are released through Release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using valvivex.Integra.Model;

namespace valvivex.Integra.Containers
{
    public interface IContainer
    {
        string FindId(Type service, Type type);
        bool HasComponent(string configPath, string componentName);
        bool HasComponent(string configPath, Type componentType);
        /// <summary>
        /// Only types in assemblyDirectory that pass filter are candidates for registration.
        /// </summary>
        void Register<T>(string assemblyDirectory, Predicate<Type> filter);
        void Release(object instance);
        void Release(string configPath, object instance);
        bool Exists<T>();
        object Resolve(Type type);
        T Resolve<T>();
        T Resolve<T>(IDictionary arguments);
        /// <summary>
        /// Takes the arguments as an anonymous object instead of a dictionary.
        /// </summary>
        T Resolve<T>(object argumentsAsAnonymousType);
        T Resolve<T>(string key);
        T Resolve<T>(string key, IDictionary arguments);
        T Resolve<T>(string key, object argumentsAsAnonymousType);
        T Resolve<T>(string configPath, string key, IDictionary arguments);
        T[] ResolveAll<T>();
    }
}
