using System;
using System.Windows.Forms;

namespace valvivex.IntegraSIST.Host
{
    static class Program
    {
        /// <summary>
        /// Avvia l'host: args[0] è l'endpoint del servizio, es. http://localhost:8733/IntegraSISTA
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new Host(args[0]));
        }
    }
}
