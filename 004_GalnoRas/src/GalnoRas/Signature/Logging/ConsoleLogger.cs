/*
 * Writes error, trace and warning messages to the console, one line each, prefixed with the
 * library name, a level tag and a UTC timestamp. Each public method rejects null input before
 * doing anything else, then hands off to WriteMessage. WriteMessage locks a private object around
 * the write so that concurrent calls don't interleave their lines.
 */
using GalnoRas.Signature.Services.Logging;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Logging
{
    /// <summary>
    /// Default logger.
    /// </summary>    
    [ComVisible(false)]
    public class ConsoleLogger : ILogger
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object syncRoot = new object();

        /// <summary>
        /// Logs error message.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="ex">Error exception.</param>
        public void Error(string message, Exception ex)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            if (ex == null) { throw new ArgumentNullException("ex"); }

            // The exception is formatted through its ToString, so its type, message and stack
            // trace follow the text, e.g. "Save failed. Exception: System.IO.IOException: ...".
            string internalMessage = string.Format("{0}. Exception: {1}", message, ex);
            WriteMessage(LogLevel.Error, internalMessage);
        }

        /// <summary>
        /// Logs trace message.
        /// </summary>
        /// <param name="message">Trace message.</param>
        public void Trace(string message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            WriteMessage(LogLevel.Trace, message);
        }

        /// <summary>
        /// Logs warning message.
        /// </summary>
        /// <param name="message">Warning message.</param>
        public void Warning(string message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            WriteMessage(LogLevel.Warning, message);
        }

        private void WriteMessage(LogLevel level, string message)
        {
            // Any level other than Error or Warning, including Trace, is labelled INFO.
            string levelAbbr = "INFO";
            switch (level)
            {
                case LogLevel.Error:
                    levelAbbr = "ERROR";
                    break;
                case LogLevel.Warning:
                    levelAbbr = "WARNING";
                    break;
            }

            // Uses a 12-hour clock with AM/PM at minute precision, so 14:05 UTC prints as "02:05
            // PM".
            string timestamp = DateTime.UtcNow.ToString("MM/dd/yyyy hh:mm tt");
            string constructed = String.Format("{0} [{1}]. Message: {2}", "GalnoRas.Signature " + levelAbbr, timestamp, message);

            lock (syncRoot)
            {
                Console.WriteLine(constructed);
            }
        }
    }
}
