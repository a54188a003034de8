using Serilog.Core;

namespace valvivex.Logging
{
    /// <summary>
    /// The logger shared by the valvivex components.
    /// </summary>
    public static class Log
    {
        private static Serilog.ILogger current = Logger.None;

        /// <summary>
        /// Never null: starts as Logger.None; assigning null falls back to Logger.None.
        /// </summary>
        public static Serilog.ILogger Current
        {
            get { return current; }
            set { current = value ?? Logger.None; }
        }
    }
}
