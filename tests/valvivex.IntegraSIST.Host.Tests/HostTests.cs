/*
 * Runs the SIST host form in an X display and checks its tray icon, the context its endpoint sets,
 * service calls routed through Dispatcher, transform preloading, the MdR scheduler, balloons and
 * shutdown. HostFixture is shared by the whole class and provides the display, a Trace log the
 * tests search and an infinite scheduler interval. Start runs each host on its own STA thread and
 * returns once the form is idle after Load. Running.On marshals reads onto that thread, and Close
 * stops the host. Parallel runs are disabled because tests share static state such as
 * IntegraContext.Current and SchedulerHost.Interval.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using valvivex.Integra;
using valvivex.Integra.Common.Caching;
using valvivex.Integra.Common.Scheduler;
using valvivex.Integra.Controllers;
using valvivex.Integra.Messages;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace valvivex.IntegraSIST.Host.Tests
{
    /// <summary>
    /// An X display for WinForms (its own Xvfb when none is set) and the IntegraLogger output.
    /// </summary>
    public class HostFixture : IDisposable
    {
        private readonly Process _xvfb;

        public HostFixture()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                // With -displayfd 1, Xvfb picks a free display and writes its number to descriptor
                // 1. That descriptor is redirected here so the number can be read.
                _xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
                // The first output line is the display number, so a line "99" yields DISPLAY=":99"
                // for every form created afterwards.
                Environment.SetEnvironmentVariable("DISPLAY", ":" + _xvfb.StandardOutput.ReadLine());
            }

            // Log collects everything written through Trace; the routing and preload tests search
            // it for the names of failed items.
            Trace.Listeners.Add(new TextWriterTraceListener(Log));
            // Schedulers never stop: only the scheduler test lets them tick.
            SchedulerHost.Interval = Timeout.InfiniteTimeSpan;
        }

        public StringWriter Log { get; } = new StringWriter();

        public void Dispose()
        {
            // Only an Xvfb started by this fixture is stopped; a display that was already set is
            // left alone.
            if (_xvfb != null)
            {
                _xvfb.Kill();
                _xvfb.WaitForExit();
            }
        }
    }

    public class HostTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _fixture;

        public HostTests(HostFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Pairs a host with the thread that runs its message loop; the form is touched only
        /// through that thread.
        /// </summary>
        private class Running
        {
            public Host Host;
            public Thread Thread;

            public T On<T>(Func<T> f)
            {
                // Host.Invoke returns object, so the delegate's result is cast back to T.
                return (T)Host.Invoke(f);
            }

            public void Close()
            {
                Host.Invoke(new Action(Host.CloseHost));
                // CloseHost runs on the form's thread, and the loop ending there lets the thread
                // finish. The test fails if that takes more than ten seconds.
                Assert.True(Thread.Join(10000));
            }
        }

        private static Running Start(string endpoint)
        {
            var r = new Running();
            var loaded = new ManualResetEventSlim();
            r.Thread = new Thread(() =>
            {
                // The host is created on the new thread so that this thread owns the form and runs
                // its loop.
                r.Host = new Host(endpoint);
                // Right after Load, Mono's Host.Invoke may run a call on the caller's thread; once
                // the form's thread is idle it runs there. The host counts as loaded at that point.
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Application.Idle -= idle;
                    loaded.Set();
                };
                // Idle is hooked only after Load, so the first idle message after Load marks the
                // host as ready. The handler unhooks itself, so it fires only once.
                r.Host.Load += (s, e) => Application.Idle += idle;
                Application.Run(r.Host);
            });
            // WinForms needs a single-threaded apartment on the thread that owns the form.
            r.Thread.SetApartmentState(ApartmentState.STA);
            r.Thread.Start();
            Assert.True(loaded.Wait(20000));
            return r;
        }

        private static string Endpoint(string scheme = "http", string name = "IntegraSISTA")
        {
            // Binding to port 0 lets the system pick a free loopback port. The listener is stopped
            // so the host can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return scheme + "://127.0.0.1:" + port + "/" + name;
        }

        private static string Call(string endpoint, string action)
        {
            var uri = new Uri(endpoint);
            // A net.tcp address gets NetTcpBinding, and every other scheme gets BasicHttpBinding.
            System.ServiceModel.Channels.Binding binding = uri.Scheme == "net.tcp" ? (System.ServiceModel.Channels.Binding)new NetTcpBinding() : new BasicHttpBinding();
            var factory = new ChannelFactory<IIntegraService>(binding, new EndpointAddress(uri));
            try
            {
                return factory.CreateChannel().SendAction(action, null);
            }
            finally
            {
                // Abort tears the factory down without a graceful close. It sits in finally so a
                // failed call still releases it.
                factory.Abort();
            }
        }

        [Fact]
        public void StartsInTheTrayWithTheBalloons()
        {
            var r = Start(Endpoint());
            try
            {
                Assert.False(r.On(() => r.Host.ShowInTaskbar));
                Assert.True(r.On(() => r.Host.TrayIcon.Visible));
                Assert.Equal("Integrazione SIST", r.On(() => r.Host.TrayIcon.Text));
                Assert.Equal("Servizi avviati", r.On(() => r.Host.TrayIcon.BalloonTipText));
            }
            finally
            {
                r.Close();
            }
        }

        [Theory]
        [InlineData("http://127.0.0.1:8733/IntegraSISTA", false, "A")]
        [InlineData("http://127.0.0.1:8733/IntegraSISTMdR", true, "Z")]
        [InlineData("net.tcp://127.0.0.1:8733/IntegraSISTmdr", false, "r")]
        public void TheEndpointSetsTheContext(string endpoint, bool mdr, string tipo)
        {
            // The context is preset before the host is built, so the expectations show what the
            // constructor writes. The MdR case expects the same Z, and the lowercase "mdr" path is
            // not treated as MdR and yields "r".
            IntegraContext.Current.TipoApplicazione = "Z";
            var host = new Host(endpoint);
            try
            {
                Assert.Equal(mdr, host.MdrHost);
                Assert.Equal(tipo, IntegraContext.Current.TipoApplicazione);
                Assert.Equal("IntegraSIST", IntegraContext.Current.ProjectName);
                Assert.Equal("Integrazione SIST", IntegraContext.Current.ProjectDisplayName);
                Assert.NotNull(host.IconTryBar);
            }
            finally
            {
                // The host is never run here, so its tray icon is disposed explicitly along with
                // the form.
                host.TrayIcon.Dispose();
                host.Dispose();
            }
        }

        [Theory]
        [InlineData("http")]
        [InlineData("net.tcp")]
        public void TheServiceRoutesCallsThroughTheDispatcher(string scheme)
        {
            string endpoint = Endpoint(scheme);
            var r = Start(endpoint);
            try
            {
                Assert.Same(r.Host, Dispatcher.HostServices);
                // A known action and an unknown one both return null to the client; only the
                // unknown one leaves its name in the log.
                Assert.Null(Call(endpoint, "App/PreloadTransform"));
                Assert.Null(Call(endpoint, "Nessuno/Azione"));
                Assert.Contains("Nessuno/Azione", _fixture.Log.ToString());
            }
            finally
            {
                r.Close();
            }
        }

        [Fact]
        public void PreloadTransformCachesTheValidFiles()
        {
            // The stylesheets are placed in Transforms under the base directory, where the preload
            // is expected to find them. The folder is removed afterwards so later tests see none.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Transforms");
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "x.xslt"), "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"/>");
                File.WriteAllText(Path.Combine(folder, "rotto.xslt"), "<xsl:stylesheet");
                Dispatcher.SendAction("App/PreloadTransform", null);
                Assert.NotNull(TransformCache.Get("x"));
                // The malformed stylesheet is not cached and is logged by file name, while the
                // valid one is cached under its name without the extension.
                Assert.Null(TransformCache.Get("rotto"));
                Assert.Contains("rotto.xslt", _fixture.Log.ToString());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheMdrSchedulerWaitsWhileAnotherCopyRuns()
        {
            // Native processes named after the product count as other copies of the host.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // These two copies of sleep run under the host's process name for 60 seconds, and they
            // are the other copies the MdR host must wait for.
            string exe = Path.Combine(dir, "valvivex.IntegraSIST.Host");
            Directory.CreateDirectory(dir);
            File.Copy("/bin/sleep", exe);
            Process[] copies = Enumerable.Range(0, 2).Select(i => Process.Start(exe, "60")).ToArray();
            int runs = 0;
            SchedulerHost.Register(() => Interlocked.Increment(ref runs));
            // The interval is 100 ms only while this host starts and is restored right after. The
            // assertions below expect this host's scheduler to keep ticking, while hosts started
            // by other tests keep the infinite interval.
            SchedulerHost.Interval = TimeSpan.FromMilliseconds(100);
            var r = Start(Endpoint(name: "IntegraSISTMdR"));
            SchedulerHost.Interval = Timeout.InfiniteTimeSpan;
            try
            {
                // With both copies alive for one second, about ten ticks pass, and the registered
                // job must not have run.
                Thread.Sleep(1000);
                Assert.Equal(0, runs);
                foreach (Process p in copies)
                {
                    p.Kill();
                    p.WaitForExit();
                }

                // Once the copies are killed and have exited, the job must run within five
                // seconds.
                Assert.True(SpinWait.SpinUntil(() => runs > 0, 5000));
            }
            finally
            {
                r.Close();
                // Copies still alive after a failed assertion are killed so they do not outlive
                // the test.
                foreach (Process p in copies.Where(p => !p.HasExited))
                {
                    p.Kill();
                }

                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public async Task NotificationsFromAnyThreadShowAsBalloons()
        {
            // The closed host's handler fails; the failure is logged, the publisher never sees it.
            string endpoint = Endpoint();
            // A first host is started and closed on the same endpoint, so its leftover
            // notification handler fails when the message is published below.
            Start(endpoint).Close();
            var r = Start(endpoint);
            try
            {
                // The message is published from a thread-pool thread, and the running host must
                // still show the text as its balloon.
                await Task.Run(() => MessageBroker.Instance.Publish(NotifyMessage.Show("testo")));
                Assert.Equal("testo", r.On(() => r.Host.TrayIcon.BalloonTipText));
            }
            finally
            {
                r.Close();
            }
        }

        [Fact]
        public void ChiudiClosesOnlyAfterYes()
        {
            string endpoint = Endpoint();
            var r = Start(endpoint);
            // This runs on the form's thread. A WinForms timer checks every 200 ms for the
            // confirmation box titled "Servizi SIST" and sets its answer. PerformClick does not
            // return while the modal box is open, but the box's loop keeps the timer ticking. The
            // result tells whether the box appeared.
            Func<DialogResult, bool> click = answer => r.On(() =>
            {
                bool asked = false;
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Servizi SIST");
                    if (box != null)
                    {
                        timer.Stop();
                        asked = true;
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                r.Host.TrayIcon.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Chiudi").PerformClick();
                return asked;
            });

            Assert.True(click(DialogResult.No));
            // After No, the host keeps serving calls.
            Assert.Null(Call(endpoint, "App/PreloadTransform"));
            Assert.True(click(DialogResult.Yes));
            // After Yes, the message loop ends, the icon is hidden and the endpoint no longer
            // answers.
            Assert.True(r.Thread.Join(10000));
            Assert.False(r.Host.TrayIcon.Visible);
            Assert.Throws<EndpointNotFoundException>(() => Call(endpoint, "App/PreloadTransform"));
        }

        [Fact]
        public void CloseHostRaisesClosedHostOnceTheServiceIsDown()
        {
            string endpoint = Endpoint("net.tcp");
            var r = Start(endpoint);
            Exception callInHandler = null;
            int raised = 0;
            // The handler counts how often it is raised and calls the service from inside the
            // event, recording the failure instead of throwing.
            r.Host.ClosedHost += (s, e) =>
            {
                raised++;
                callInHandler = Record.Exception(() => Call(endpoint, "App/PreloadTransform"));
            };

            r.Close();
            Assert.Equal(1, raised);
            // The call inside the handler already fails at the socket, so ClosedHost is raised
            // exactly once, after the service has stopped listening.
            Assert.IsType<SocketException>(callInHandler);
        }
    }
}
