/*
 * Checks MainActorSystem's shared instance. Current must return one object whose actor system runs
 * an Echo actor until Terminate completes it. Initialize("MESIR") must leave a default container
 * that ContainerFactory hands back unchanged on every call.
 */
using System;
using System.Threading.Tasks;
using Akka.Actor;
using valvivex.Integra.Common;
using valvivex.Integra.Containers;
using valvivex.Integra.Messaging;
using Xunit;

namespace valvivex.Integra.Messaging.Tests
{
    public class Echo : ReceiveActor
    {
        public Echo()
        {
            // Replies to the sender with the very message it got, which lets Ask round-trip any
            // value.
            ReceiveAny(message => Sender.Tell(message));
        }
    }

    public class MainActorSystemTests
    {
        [Fact]
        public async Task CurrentRunsActorsUntilTerminated()
        {
            MainActorSystem system = MainActorSystem.Current;
            Assert.Same(system, MainActorSystem.Current);
            Assert.Equal("ValvivexActorSystem", system.ActorSystemRef.Name);

            // The actor is stored in SystemActors under the same name it has in the actor system.
            system.SystemActors["echo"] = system.ActorSystemRef.ActorOf(Props.Create<Echo>(), "echo");
            Assert.Equal("ciao", await system.SystemActors["echo"].Ask<string>("ciao", TimeSpan.FromSeconds(10)));

            system.Terminate();
            // Terminate has already waited, so WhenTerminated is complete without awaiting.
            Assert.True(system.ActorSystemRef.WhenTerminated.IsCompleted);
        }

        [Fact]
        public void InitializeMesirBuildsTheDefaultContainer()
        {
            MainActorSystem.Current.Initialize("MESIR");
            IContainer container = ContainerFactory.GetContainer(ContainerFactory.ContainerType.Default);
            Assert.NotNull(container);
            Assert.Same(container, ContainerFactory.GetContainer(ContainerFactory.ContainerType.Default));
            // A null system name is not handled and surfaces as NullReferenceException.
            Assert.Throws<NullReferenceException>(() => MainActorSystem.Current.Initialize(null));
        }
    }
}
