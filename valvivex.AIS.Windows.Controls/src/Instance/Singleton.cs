using valvivex.AIS.Windows.Controls.Views;
using System;
using System.Collections.Generic;

namespace valvivex.AIS.Windows.Controls.Instance
{
    /// <summary>
    /// One instance per type. A closed window cannot be shown again, so it is replaced by a new one.
    /// </summary>
    public static class Singleton
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static T Resolve<T>() where T : new()
        {
            lock (instances)
            {
                object instance;
                if (!instances.TryGetValue(typeof(T), out instance) || (instance is IDialogWindow window && window.IsClosed))
                {
                    instance = new T();
                    instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }
    }
}
