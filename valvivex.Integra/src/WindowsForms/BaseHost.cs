/*
 * Derived forms configure this base in order: InizializeContext stores the service address,
 * InizializeTaskbar creates the tray icon, and InizializedServiceHost opens the service there.
 * CloseServiceHost later stops the service and removes the icon. BalloonMessage and
 * CloseServiceHost use TrayIcon without a null check, so InizializeTaskbar must run before either
 * of them. Opening the service and left-clicking the icon both call virtual hooks that do nothing
 * here.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.Windows.Forms;
using valvivex.Integra.Controllers;
using valvivex.Integra.Messages;

namespace valvivex.Integra.WindowsForms
{
    /// <summary>
    /// A hidden form living in the system tray that hosts the local Integra service at its Endpoint.
    /// </summary>
    public class BaseHost : Form
    {
        private ServiceHost _serviceHost;

        public string Endpoint { get; set; }

        public bool MdrHost { get; set; }

        public Icon IconTryBar { get; set; }

        public NotifyIcon TrayIcon { get; private set; }

        /// <summary>
        /// Only stores the address; InizializedServiceHost later parses it with new Uri, so it must
        /// be set before that call.
        /// </summary>
        public virtual void InizializeContext(string endpoint)
        {
            Endpoint = endpoint;
        }

        public virtual void IntegraServiceHost_Opened(object sender, EventArgs e)
        {
        }

        public virtual void notifyIcon_TrayLeftMouseDown(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        protected void InizializeTaskbar()
        {
            TrayIcon = new NotifyIcon();
            TrayIcon.Icon = IconTryBar;
            TrayIcon.Text = this.Text;
            TrayIcon.ContextMenuStrip = this.ContextMenuStrip;
            // Only the left button reaches the virtual hook; the right button is left to the
            // ContextMenuStrip assigned above.
            TrayIcon.MouseDown += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    notifyIcon_TrayLeftMouseDown(sender, new System.Windows.RoutedEventArgs());
                }
            };
            TrayIcon.Visible = true;
        }

        protected void BalloonMessage(NotifyMessage message)
        {
            TrayIcon.BalloonTipTitle = this.Text;
            TrayIcon.BalloonTipText = message.Text;
            // The balloon is requested with a 3000 ms timeout.
            TrayIcon.ShowBalloonTip(3000);
        }

        protected void InizializedServiceHost()
        {
            var uri = new Uri(Endpoint);
            System.ServiceModel.Channels.Binding binding;
            if (uri.Scheme == Uri.UriSchemeNetTcp)
            {
                binding = new NetTcpBinding();
            }
            else
            {
                binding = new BasicHttpBinding();
            }

            _serviceHost = new ServiceHost(typeof(IntegraService), uri);
            // The empty relative address makes the endpoint listen at the base URI itself.
            _serviceHost.AddServiceEndpoint(typeof(IIntegraService), binding, "");
            // The handler is attached before Open so the Opened event is not missed.
            _serviceHost.Opened += IntegraServiceHost_Opened;
            _serviceHost.Open();
        }

        protected void CloseServiceHost()
        {
            // The null check covers a host that was never started, and hosts in any state other
            // than Opened are not closed.
            if (_serviceHost != null && _serviceHost.State == CommunicationState.Opened)
            {
                _serviceHost.Close();
            }

            TrayIcon.Visible = false;
            TrayIcon.Dispose();
        }
    }
}
