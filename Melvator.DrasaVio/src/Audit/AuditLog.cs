using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Melvator.DrasaVio.Audit {
    /// <summary>
    /// Represents the API for writing Audit Success / Failure messages to the audit log
    /// </summary>
    public static class AuditLog {
        /// <summary>
        /// Name of the Event log where messages are written
        /// </summary>
        public static readonly string LogName = "DrasaVio Security";

        /// <summary>
        /// Source name of the log that appears in Event Viewer
        /// </summary>
        public static readonly string SourceName = "DrasaVio AuditLog";

        /// <summary>
        /// Writes an audit success message to the audit log
        /// </summary>
        /// <param name="subsystem">The subsystem that is writing the message</param>
        /// <param name="username">The username to log</param>
        /// <param name="domain">The domain of the username to log</param>
        /// <param name="message">The message to write</param>
        public static void Success(string subsystem, string username, string domain, string message)
        {
            var logEvent = CreateLoggingEvent(Level.Info, subsystem, username, domain, message);
            LogManager.GetRepository().Log(logEvent);
        }

        /// <summary>
        /// Writes an audit failure message to the audit log
        /// </summary>
        /// <param name="subsystem">The subsystem that is writing the message</param>
        /// <param name="username">The username to log</param>
        /// <param name="domain">The domain of the username to log</param>
        /// <param name="message">The message to write</param>
        public static void Failure(string subsystem, string username, string domain, string message)
        {
            var logEvent = CreateLoggingEvent(Level.Error, subsystem, username, domain, message);

            LogManager.GetRepository().Log(logEvent);
        }

        private static LoggingEvent CreateLoggingEvent(Level level, string subsystem, string username, string domain, string message)
        {
            if (username == null && domain != null)
                username = domain;
            else if (username != null && domain != null)
                username = domain + @"\" + username;
            
            LoggingEventData data = new LoggingEventData
            {
                UserName = username,
                LoggerName = "Melvator.DrasaVio.Audit." + subsystem,
                Level = level,
                Message = message,
            };
            var logEvent = new LoggingEvent(typeof (AuditLog), LogManager.GetRepository(), data, FixFlags.Message | FixFlags.UserName | FixFlags.Domain);
            logEvent.Properties["DrasaVioLoggingSubsystem"] = "AuditLog";
            return logEvent;
        }
    }
}
