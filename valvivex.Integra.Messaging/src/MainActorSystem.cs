/*
 * Owns one lazily created Akka ActorSystem named ValvivexActorSystem plus a key-to-actor
 * dictionary, both made on first access to Current. Initialize runs product-specific setup and
 * Terminate shuts the system down, blocking until it stops.
 */
using System;
using System.Collections.Generic;
using Akka.Actor;
using valvivex.Integra.Common;

namespace valvivex.Integra.Messaging
{
    public class MainActorSystem
    {
        #region Singleton Implementation
        private static MainActorSystem _instance;
        private static object _lock = new object();

        private MainActorSystem()
        {
            // The system is started as soon as the singleton is built, so merely reading Current
            // creates it.
            actorSystem = ActorSystem.Create("ValvivexActorSystem");
            SystemActors = new Dictionary<string, IActorRef>();
        }
        #endregion CTOR

        public IDictionary<string, IActorRef> SystemActors { get; }

        #region Public Properties

        public static MainActorSystem Current
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        // Rechecked under the lock so concurrent first callers build only one
                        // ActorSystem.
                        if (_instance == null)
                        {
                            _instance = new MainActorSystem();
                        }
                    }
                }

                return _instance;
            }
        }

		public ActorSystem ActorSystemRef { get { return actorSystem; } }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The key is compared after ToLowerInvariant, so case is ignored; null throws and other keys do
        /// nothing.
        /// </summary>
        public void Initialize(string product)
        {
            if (product.ToLowerInvariant() == "mesir")
            {
                InitializeMesirActors();
            }
        }

        public void Terminate()
        {
			// Blocks the caller until shutdown finishes; the singleton keeps holding the stopped
			// system afterwards.
			actorSystem.Terminate().Wait();
        }

        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Reached only from Initialize when the product key is mesir.
        /// </summary>
        private void InitializeMesirActors()
        {
            ContainerFactory.GetContainer(ContainerFactory.ContainerType.Default);
        }
        #endregion Protected Methods
        private ActorSystem actorSystem;
    }
}
