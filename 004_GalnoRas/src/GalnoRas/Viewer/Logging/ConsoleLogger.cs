using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Logging
{
    /// <summary>
    /// Class used for logging. Writes all the logs to the console.
    /// </summary>
    [ComVisible(false)]
    public class ConsoleLogger : ILogger
    {
        /// <summary>
        /// Log trace message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        public void Trace(string message)
        {
            // Null is rejected rather than written as an empty entry.
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            // Each level has a fixed prefix ("[TRACE] ", "[WARN] ", "[ERROR] ") so levels can be
            // told apart in mixed console output.
            Console.WriteLine("[TRACE] " + message);
        }

        /// <summary>
        /// Log warning message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        public void Warning(string message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            Console.WriteLine("[WARN] " + message);
        }

        /// <summary>
        /// Log error message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception which was caused by an error.</param>
        public void Error(string message, Exception exception)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            // Interpolating the exception calls its ToString, so the type, message, inner
            // exceptions and stack trace go into the same entry, possibly over several lines.
            Console.WriteLine($"[ERROR] {message}, exception: {exception}");
        }
    }
}
