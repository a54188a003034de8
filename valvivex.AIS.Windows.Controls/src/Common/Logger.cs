using System.Diagnostics;

namespace valvivex.AIS.Windows.Controls.Common
{
    /// <summary>
    /// Error log of the controls, written to the trace listeners.
    /// </summary>
    public static class Logger
    {
        public static void Error(string message)
        {
            Trace.TraceError(message);
        }
    }
}
