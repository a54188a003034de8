/*
 * Delivers messages through one process-wide instance to handlers registered for the exact static
 * type T used in Publish. Handlers run in registration order on the publishing thread. The list is
 * copied under the lock, so a handler that registers another one during a publish does not change
 * the current delivery.
 */
using System;
using System.Collections.Generic;

namespace valvivex.Integra.Messages
{
    /// <summary>
    /// Process-wide publish/subscribe by message type: Publish calls the handlers on the caller's thread.
    /// </summary>
    public class MessageBroker
    {
        private static readonly MessageBroker instance = new MessageBroker();

        private readonly Dictionary<Type, List<Delegate>> _handlers = new Dictionary<Type, List<Delegate>>();
        private readonly object _locker = new object();

        public static MessageBroker Instance
        {
            get { return instance; }
        }

        public void RegisterSubscriber<T>(Action<T> handler, object subscriber)
        {
            lock (_locker)
            {
                List<Delegate> handlers;
                if (!_handlers.TryGetValue(typeof(T), out handlers))
                {
                    handlers = new List<Delegate>();
                    _handlers.Add(typeof(T), handlers);
                }

                handlers.Add(handler);
            }
        }

        public void Publish<T>(T message)
        {
            List<Delegate> handlers;
            lock (_locker)
            {
                // For example, Publish<NotifyMessage> reaches only Action<NotifyMessage> handlers,
                // not handlers for a base type. With no handler for the type, it returns at once.
                // An exception from a handler stops the later handlers and reaches the publisher.
                if (!_handlers.TryGetValue(typeof(T), out handlers))
                {
                    return;
                }

                handlers = new List<Delegate>(handlers);
            }

            foreach (Action<T> handler in handlers)
            {
                handler(message);
            }
        }
    }
}
