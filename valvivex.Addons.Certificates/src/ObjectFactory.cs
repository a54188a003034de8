/*
 * A small service locator. It finds types by reflection across the assemblies loaded in the
 * application domain and instantiates them with their parameterless constructor. The static
 * constructor fixes the search order once, so assemblies loaded later are never searched. For an
 * interface, Create takes the last implementing type in that order, and the query for candidates
 * is cached per interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace valvivex.Addons.Certificates
{

    internal static class ObjectFactory
    {
        private static readonly List<Assembly> Assemblies;
        private static readonly IDictionary<Type, IEnumerable<Type>> ImplementationMap;

        /// <summary>
        /// Lazy: the action runs only as the result is enumerated, so callers must iterate it.
        /// </summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
                yield return item;
            }
        }

        /// <summary>
        /// Builds the search order for types. Assemblies that reference this one come first, then
        /// this assembly, then the other loaded assemblies.
        /// </summary>
        static ObjectFactory()
        {
            Assemblies = new List<Assembly>();
            ImplementationMap = new Dictionary<Type, IEnumerable<Type>>();
            var coreAssembly = typeof(Storage).Assembly;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            var refAssemblies = assemblies
                .Where(x => x.GetReferencedAssemblies().Any(y => y.FullName == coreAssembly.FullName))
                .ToList();

            refAssemblies.ForEach(Assemblies.Add);
            Assemblies.Add(coreAssembly);

            // Because assemblies is an array, this call is the lazy ForEach above. The trailing
            // ToList forces enumeration; without it no assembly would be added.
            assemblies.ForEach(x =>
            {
                if (refAssemblies.All(y => y != x) && x != coreAssembly)
                {
                    Assemblies.Add(x);
                }
            }).ToList();
        }

        public static T Create<T>()
        {
            return (T)Create(typeof(T));
        }

        public static object Create(String name)
        {
            return Create(FindType(name));
        }

        public static object Create(String name, Assembly assembly)
        {
            return Create(assembly.GetTypes().First(x => x.Name == name));
        }

        public static List<Assembly> GetAssemblies()
        {
            return Assemblies;
        }

        #region PrivateUtil

        private static object Create(Type type)
        {
            if (type == null) return null;

            Type implType = null;

            if (type.IsInterface)
            {
                // The loop keeps overwriting, so the last non-interface implementation in search
                // order wins; with none, Create returns null.
                foreach (var impl in FindImplementation(type))
                {
                    implType = impl;
                }
            }
            else
            {
                implType = type;
            }

            return implType == null ? null : Activator.CreateInstance(implType);
        }

        public static Type FindType(String name)
        {
            return FilterAssemblies(x => x.Name == name).First();
        }

        private static IEnumerable<Type> FindImplementation(Type interfaceType)
        {
            if (ImplementationMap.ContainsKey(interfaceType))
            {
                return ImplementationMap[interfaceType];
            }

            // The cached value is a deferred query, so the assemblies are scanned again each time
            // it is enumerated.
            return ImplementationMap[interfaceType] = FilterAssemblies(x =>
            {
                return x.GetInterfaces().Contains(interfaceType);
            }).Where(x => !x.IsInterface);
        }

        private static IEnumerable<Type> FilterAssemblies(Func<Type, bool> filter)
        {
            // GetTypes throws ReflectionTypeLoadException for an assembly whose types cannot all
            // be loaded, and that exception reaches the caller.
            var types = Assemblies.SelectMany(a => a.GetTypes().Where(filter));

            foreach (var type in types)
            {
                yield return type;
            }
        }

        #endregion
    }
}
