using System;
using System.Diagnostics;
using System.Security;
using valvivex.Addons.Certificates.Loggers;

namespace valvivex.Addons.Certificates.Windows.Loggers
{
    public class EventLogger : IEventLogger
    {
        private static readonly string Source = "valvivex.Addons.Certificates";
        private static readonly string Origin = "Application";

        private string CreateEventSource()
        {
            string source = Source;

            try
            {
                // expensive operation so if already not existing
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, Origin);
                }
            }
            catch (SecurityException)
            {
                // no rights to create event source, make sure source defaults to "Application"
                source = Origin;
            }

            return source;
        }

        /// <summary>
        /// Common method to log an error event
        /// </summary>
        /// <param name="ex"></param>
        public void Error(Exception ex)
        {
            try
            {
                string source = CreateEventSource();
                using (EventLog log = new EventLog(source))
                {
                    log.Source = source;
                    log.WriteEntry(ex.Message, EventLogEntryType.Error);
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }

        /// <summary>
        /// Common method to log info event
        /// </summary>
        /// <param name="message">The message.</param>
        public void Info(string message)
        {
            try
            {
                var source = CreateEventSource();
                using (var log = new EventLog(source))
                {
                    log.Source = source;
                    log.WriteEntry(message, EventLogEntryType.Information);
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }
    }
}
