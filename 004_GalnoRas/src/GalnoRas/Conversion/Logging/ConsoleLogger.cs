using System;

namespace GalnoRas.Conversion.Logging
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ConsoleLogger. Uses for troubleshooting in Console applications.
    /// </summary>
    [ComVisible(false)]
    public sealed class ConsoleLogger : ILogger
    {
        #region ILogger Members

        /// <summary>
        /// Traces the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Trace(string message)
        {
            // The level prefix lets traces be told apart from warnings and errors in mixed console
            // output.
            Console.WriteLine("[TRACE] " + message);
        }

        /// <summary>
        /// Warnings the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Warning(string message)
        {
            // This writes to standard output, not the error stream.
            Console.WriteLine("[WARN] " + message);
        }

        /// <summary>
        /// Logs the specified message with exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public void Error(string message, Exception exception)
        {
            // The exception is formatted with its ToString output, so the stack trace is included.
            // A null exception leaves the part after the colon empty.
            Console.WriteLine(string.Format("[ERROR] {0}, exception: {1}", message, exception));
        }

        #endregion
    }
}
