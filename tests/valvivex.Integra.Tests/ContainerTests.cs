/*
 * Tests the default container from ContainerFactory. It registers IServizio types from the
 * assemblies in a folder through a filter, checks lookups and resolves them by id. Constructor
 * arguments are passed from an anonymous object or a Hashtable, and releasing a disposable
 * component must dispose it. A Castle Windsor XML file read through its path is tested separately.
 * The three IServizio types here are what the folder scan finds.
 */
using System;
using System.Collections;
using System.IO;
using valvivex.Integra.Common;
using valvivex.Integra.Containers;
using Xunit;

namespace valvivex.Integra.Tests
{
    public interface IServizio
    {
        string Nome { get; }
    }

    public class Semplice : IServizio, IDisposable
    {
        public string Nome { get { return "semplice"; } }

        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Disposed = true;
        }
    }

    public class Nominato : IServizio
    {
        public Nominato() : this("predefinito") { }

        public Nominato(string nome)
        {
            Nome = nome;
        }

        public string Nome { get; }
    }

    public class Escluso : IServizio
    {
        public string Nome { get { return "escluso"; } }
    }

    public class ContainerTests : IDisposable
    {
        /// <summary>
        /// Static, so every test in the class shares the one container the factory returns.
        /// </summary>
        private static readonly IContainer Container = ContainerFactory.GetContainer(ContainerFactory.ContainerType.Default);

        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ContainerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void RegistersAnAssemblyFolderAndResolves()
        {
            // A copy of this test assembly makes the folder scan find Semplice, Nominato and
            // Escluso.
            File.Copy(typeof(Semplice).Assembly.Location, Path.Combine(_dir, "servizi.dll"));
            Assert.Same(Container, ContainerFactory.GetContainer(ContainerFactory.ContainerType.Default));

            // The filter drops Escluso, so two implementations remain, each registered under its
            // type's full name.
            Container.Register<IServizio>(_dir, t => t != typeof(Escluso));

            Assert.True(Container.Exists<IServizio>());
            Assert.True(Container.HasComponent(null, typeof(IServizio)));
            Assert.False(Container.HasComponent(null, typeof(Escluso).FullName));
            Assert.Equal(typeof(Nominato).FullName, Container.FindId(typeof(IServizio), typeof(Nominato)));
            Assert.Equal(2, Container.ResolveAll<IServizio>().Length);
            Assert.IsAssignableFrom<IServizio>(Container.Resolve(typeof(IServizio)));
            // The anonymous object's nome property feeds Nominato's string constructor; the
            // Hashtable below does the same by key.
            Assert.Equal("a", Container.Resolve<IServizio>(typeof(Nominato).FullName, new { nome = "a" }).Nome);
            Assert.Equal("b", Container.Resolve<IServizio>(typeof(Nominato).FullName, new Hashtable { { "nome", "b" } }).Nome);

            Semplice semplice = (Semplice)Container.Resolve<IServizio>(typeof(Semplice).FullName);
            // Releasing a resolved IDisposable component disposes it.
            Container.Release(semplice);
            Assert.True(semplice.Disposed);
        }

        [Fact]
        public void ConfigPathReadsAWindsorXmlFile()
        {
            string xml = Path.Combine(_dir, "windsor.xml");
            string assembly = ", " + typeof(Semplice).Assembly.GetName().Name;
            // One transient component with id 's', using assembly-qualified names for service and
            // type.
            File.WriteAllText(xml, "<configuration><components><component id=\"s\" service=\"" + typeof(IServizio).FullName + assembly
                + "\" type=\"" + typeof(Semplice).FullName + assembly + "\" lifestyle=\"transient\"/></components></configuration>");

            // Passing the file path as the first argument makes the container look the id up in
            // that XML configuration.
            Assert.True(Container.HasComponent(xml, "s"));
            Assert.Equal("semplice", Container.Resolve<IServizio>(xml, "s", new Hashtable()).Nome);
        }
    }
}
