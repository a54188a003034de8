/*
 * Lazily creates one process-wide registry mapping string keys to Akka actor references.
 */
using System.Collections.Generic;
using Akka.Actor;
using Akka.Routing;

namespace valvivex.Integra.Messaging
{
    public class MESIRActors
    {
        #region Singleton Implementation
        /// <summary>
        /// Volatile so the unlocked check in Current sees a finished instance.
        /// </summary>
        private static volatile MESIRActors _current = null;
        private static object syncRoot = new object();

        private MESIRActors()
        {
            Actors = new Dictionary<string, IActorRef>();
        }
        #endregion CTOR

        #region Public Properties
        public static MESIRActors Current
        {
            get
            {
                if (_current == null)
                {
                    lock (syncRoot)
                    {
                        // Rechecked under the lock so racing threads create only one instance.
                        if (_current == null)
                        {
                            _current = new MESIRActors();
                        }
                    }
                }

                return _current;
            }
        }

        /// <summary>
        /// The reference is fixed but entries can change; Dictionary itself does no locking.
        /// </summary>
        public IDictionary<string, IActorRef> Actors { get; }
        #endregion Public Properties
    }
}
