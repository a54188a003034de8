/*
 * Offers a fluent start-up chain: This creates an instance, and Logging hands a new
 * LoggingConfiguration to the caller's callback and returns the same Configure for chaining.
 * UseSerilog replaces the shared logger with a file logger that rolls daily.
 */
using System;
using System.IO;
using System.Reflection;
using Serilog;

namespace valvivex.Core
{
    /// <summary>
    /// Fluent start-up configuration of the shared framework pieces.
    /// </summary>
    public class Configure
    {
        public static Configure This()
        {
            return new Configure();
        }

        public Configure Logging(Action<LoggingConfiguration> configure)
        {
            configure(new LoggingConfiguration());
            return this;
        }
    }

    public class LoggingConfiguration
    {
        /// <summary>
        /// Writes a daily log file under ApplicationData\VALVIVEX\&lt;entry assembly&gt;\logs.
        /// </summary>
        public LoggingConfiguration UseSerilog()
        {
            // Falls back to "valvivex" when there is no managed entry assembly.
            var application = Assembly.GetEntryAssembly()?.GetName().Name ?? "valvivex";
            // With daily rolling, Serilog inserts the date before the extension of log-.txt,
            // giving one file per day.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "VALVIVEX", application, "logs", "log-.txt");

            var previous = global::valvivex.Logging.Log.Current as IDisposable;
            global::valvivex.Logging.Log.Current = new LoggerConfiguration()
                .WriteTo.File(path, rollingInterval: RollingInterval.Day)
                .CreateLogger();
            // The old logger is disposed only after the new one is assigned, so Current never
            // refers to a disposed logger.
            previous?.Dispose();

            return this;
        }
    }
}
