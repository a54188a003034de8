/*
 * Runs the integration services behind a hidden, borderless, zero-opacity window that talks to the
 * user only through tray balloons and a "Chiudi" context menu. The constructor stores the
 * endpoint, fills the shared IntegraContext and sets up the tray icon. On load the form hides
 * itself, starts the service host and subscribes to notification messages. When the service host
 * reports it is open, the dispatcher, transform preload and scheduler start on the UI thread.
 * Closing the form, by menu or by CloseHost, also closes the service host.
 */
using valvivex.Integra;
using valvivex.Integra.Common;
using System;
using System.Windows;
using valvivex.Integra.Controllers;
using valvivex.Integra.WindowsForms;
using valvivex.Integra.Messages;
using valvivex.IntegraSIST.Properties;
using valvivex.Integra.Common.Caching;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using valvivex.Integra.Common.Scheduler;

namespace valvivex.IntegraSIST.Host
{
    public partial class Host : BaseHost, IHostServices
    {
        /// <summary>
        /// A parameterless delegate type, so the startup work can be passed to Control.Invoke.
        /// </summary>
        private delegate void Func();

        //Eventi
        public event EventHandler ClosedHost;


        /// <summary>
        /// Chiude l'host
        /// </summary>
        public void CloseHost()
        {
            // Close runs FormClosing, which shuts down the service host, before ClosedHost is
            // raised.
            this.Close();
            this.OnClosedHost(EventArgs.Empty);
        }

        /// <summary>
        /// Evento CloseHost
        /// </summary>
        protected virtual void OnClosedHost(EventArgs e)
        {
            ClosedHost?.Invoke(this, e);
        }

        public Host(string endpoint)
        {
            Endpoint = endpoint;
            // An endpoint ending in "MdR" marks an MdR host. This is decided before
            // InitializeComponent; InizializeContext then sets it again from the same value.
            MdrHost = Endpoint.EndsWith("MdR");

            InitializeComponent();

            this.InizializeContext(endpoint);
            this.InizializeTaskbar();
        }



        /// <summary>
        /// Inizializzazione del contesto del Host
        /// </summary>        
        public override void InizializeContext(string endpoint)
        {            
            this.Endpoint = endpoint;
            this.MdrHost = Endpoint.EndsWith("MdR");

            IntegraContext.Current.ProjectName = Resources.ProjectName;
            IntegraContext.Current.ProjectDisplayName = Resources.ProjectDisplayName;
            IntegraContext.Current.ProjectIdentifier = Resources.ProjectIdentifier;

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Host));
            IconTryBar = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));

            // For an endpoint ending in "X", TipoApplicazione becomes "X". MdR hosts keep the
            // existing value. The length check keeps Substring from running on an empty endpoint.
            if (!MdrHost && Endpoint.Length > 0)
                IntegraContext.Current.TipoApplicazione = Endpoint.Substring(Endpoint.Length - 1, 1);
        }

        public override void IntegraServiceHost_Opened(Object sender, EventArgs e)
        {
            // The opened event is not guaranteed to arrive on the UI thread, so this work is
            // marshalled there.
            Func f = new Func(delegate ()
            {
                //Inizializzo lo scambiatore di comandi da e verso il client
                Dispatcher.SetHostServices(this);

                //Precarico delle trasformazioni per rendere più rapida la preparazione delle maschere
                Dispatcher.SendAction("App/PreloadTransform", null);

                //Avvio dello scheduler
                new SchedulerHost(CanExecuteScheduledAction);

                
                this.BalloonMessage(NotifyMessage.Show("Servizi avviati"));

            });

            // Invoke blocks the caller until the delegate has finished on the form's thread.
            this.Invoke(f);
        }

        /// <summary>
        /// Left clicks on the tray icon do nothing.
        /// </summary>
        public override void notifyIcon_TrayLeftMouseDown(object sender, System.Windows.RoutedEventArgs e)
        {
            return;
        }

        private void BaseHost_Load(object sender, EventArgs e)
        {
            

            //Nascondo la finestra all'avvio.
            this.Hide();

            //Creo l'handle per la finestra di sistema. 
            //Diversamente non riuscirebbe a generare l'handle sul thread dedicato.
            var h = this.Handle;


            // The start-up balloon is shown before InizializedServiceHost begins opening the
            // services.
            this.BalloonMessage(NotifyMessage.Show("Avvio dei servizi in corso..."));

            this.InizializedServiceHost();

            //Registrazione subscriber per messaggi notifiche
            Action<NotifyMessage> notifyRegister = new Action<NotifyMessage>((NotifyMessage message) =>
            {
                try
                {
                    // The broker may deliver messages on any thread, so balloons are routed to the
                    // UI thread. Errors are logged instead of being passed back to the broker.
                    if (this.InvokeRequired) this.Invoke(new Action<NotifyMessage>(delegate (NotifyMessage state) { this.BalloonMessage(state); }), message);
                    else this.BalloonMessage(message);
                }
                catch (Exception ex)
                {
                    IntegraLogger.Current.Error(ex.Message, ex);
                }
            });
            MessageBroker.Instance.RegisterSubscriber(notifyRegister, this);
        }

        private bool CanExecuteScheduledAction()
        {
            var canExecute = true;
            // Scheduled actions are skipped only on an MdR host when another process with the same
            // product name is running. For example, two such processes give 2 > 1, so the result
            // is false.
            if (this.MdrHost && System.Diagnostics.Process.GetProcessesByName(System.Windows.Forms.Application.ProductName).Length > 1)
            { canExecute = false;}
            return canExecute;
        }

        private void chiudiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The form closes only if the user answers Yes.
            if (System.Windows.Forms.MessageBox.Show("Disattivando il servizio non sarà possibile interagire col sistema SIST si è sicuri di voler continuare?", "Servizi SIST", MessageBoxButtons.YesNo) == DialogResult.Yes)
                this.Close();
        }

        

        private void BaseHost_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close path ends here, so the service host is closed whether the close came
            // from the menu or from CloseHost.
            this.CloseServiceHost();
        }

    }
}
