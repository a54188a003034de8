using System;
using System.Diagnostics;

namespace valvivex.Integra.Common
{
    /// <summary>
    /// The one Integra logger: each error is one timestamped line, followed by the exception, written
    /// through System.Diagnostics.Trace to the listeners the program configures.
    /// </summary>
    public class IntegraLogger
    {
        private static readonly IntegraLogger current = new IntegraLogger();

        public static IntegraLogger Current
        {
            get { return current; }
        }

        public void Error(string message, Exception ex)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + message + (ex != null ? Environment.NewLine + ex : ""));
        }
    }
}
