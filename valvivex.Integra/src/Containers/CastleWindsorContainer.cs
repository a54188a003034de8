/*
 * Implements IContainer over Castle Windsor. Registrations go to one main container, and a
 * separate container is built for each Windsor XML configuration path. Most members use the main
 * container only. HasComponent, the two-argument Release and the three-argument Resolve go through
 * For, so a null or empty path there also means the main container. Dictionary arguments are
 * copied entry by entry into Windsor Arguments, and anonymous objects are read by their
 * properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;

namespace valvivex.Integra.Containers
{
    /// <summary>
    /// IContainer over Castle Windsor. The main container takes the registrations; a config path
    /// names a Windsor XML file, read once into its own container.
    /// </summary>
    public class CastleWindsorContainer : IContainer
    {
        private readonly WindsorContainer _main = new WindsorContainer();
        private readonly Dictionary<string, WindsorContainer> _configured = new Dictionary<string, WindsorContainer>();

        /// <summary>
        /// On the first request for a path, the container is built from that XML file and cached;
        /// later requests reuse it. The lock stops two threads from building and adding the same
        /// path twice, which would make Dictionary.Add throw.
        /// </summary>
        private WindsorContainer For(string configPath)
        {
            if (string.IsNullOrEmpty(configPath))
            {
                return _main;
            }

            lock (_configured)
            {
                WindsorContainer container;
                if (!_configured.TryGetValue(configPath, out container))
                {
                    container = new WindsorContainer(new XmlInterpreter(configPath));
                    _configured.Add(configPath, container);
                }

                return container;
            }
        }

        private static Arguments ToArguments(IDictionary arguments)
        {
            Arguments args = new Arguments();
            // A null dictionary throws NullReferenceException here, before Windsor is called.
            foreach (DictionaryEntry entry in arguments)
            {
                args.Add(entry.Key, entry.Value);
            }

            return args;
        }

        /// <summary>
        /// Registers every class of the assemblies in the folder that is based on T and passes the
        /// filter, under T and all its interfaces, keyed by its full type name.
        /// </summary>
        public void Register<T>(string assemblyDirectory, Predicate<Type> filter)
        {
            // A null filter accepts every class based on T. The transient lifestyle means each
            // Resolve of these components creates a new instance.
            _main.Register(Classes.FromAssemblyInDirectory(new AssemblyFilter(assemblyDirectory))
                .BasedOn<T>().If(t => filter == null || filter(t))
                .WithServiceBase().WithServiceAllInterfaces().LifestyleTransient());
        }

        public string FindId(Type service, Type type)
        {
            // Checks the components registered for service and returns the name of the first one
            // whose implementation is exactly type, or null when none matches.
            return _main.Kernel.GetHandlers(service).FirstOrDefault(h => h.ComponentModel.Implementation == type)?.ComponentModel.Name;
        }

        public bool HasComponent(string configPath, string componentName)
        {
            return For(configPath).Kernel.HasComponent(componentName);
        }

        public bool HasComponent(string configPath, Type componentType)
        {
            return For(configPath).Kernel.HasComponent(componentType);
        }

        public void Release(object instance)
        {
            // Only instances from the main container are released here; those from a configured
            // container need the overload that takes the path.
            _main.Release(instance);
        }

        public void Release(string configPath, object instance)
        {
            For(configPath).Release(instance);
        }

        public bool Exists<T>()
        {
            return _main.Kernel.HasComponent(typeof(T));
        }

        public object Resolve(Type type)
        {
            return _main.Resolve(type);
        }

        public T Resolve<T>()
        {
            return _main.Resolve<T>();
        }

        public T Resolve<T>(IDictionary arguments)
        {
            return _main.Resolve<T>(ToArguments(arguments));
        }

        public T Resolve<T>(object argumentsAsAnonymousType)
        {
            return _main.Resolve<T>(Arguments.FromProperties(argumentsAsAnonymousType));
        }

        public T Resolve<T>(string key)
        {
            return _main.Resolve<T>(key);
        }

        public T Resolve<T>(string key, IDictionary arguments)
        {
            return _main.Resolve<T>(key, ToArguments(arguments));
        }

        public T Resolve<T>(string key, object argumentsAsAnonymousType)
        {
            return _main.Resolve<T>(key, Arguments.FromProperties(argumentsAsAnonymousType));
        }

        public T Resolve<T>(string configPath, string key, IDictionary arguments)
        {
            return For(configPath).Resolve<T>(key, ToArguments(arguments));
        }

        public T[] ResolveAll<T>()
        {
            return _main.ResolveAll<T>();
        }
    }
}
