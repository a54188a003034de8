using valvivex.Integra.Containers;

namespace valvivex.Integra.Common
{
    /// <summary>
    /// Hands out the one process-wide container, built on the first call.
    /// </summary>
    public static class ContainerFactory
    {
        public enum ContainerType { Default }

        private static IContainer _container;
        private static readonly object _locker = new object();

        public static IContainer GetContainer(ContainerType type)
        {
            lock (_locker)
            {
                if (_container == null)
                {
                    _container = new CastleWindsorContainer();
                }

                return _container;
            }
        }
    }
}
