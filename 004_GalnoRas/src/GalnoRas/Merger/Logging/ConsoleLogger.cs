using System;

namespace GalnoRas.Merger.Logging
{
    /// <summary>
    /// Console implementation of the logger
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ConsoleLogger: ILogger
    {
        /// <summary>
        /// Trace messages
        /// </summary>
        /// <param name="message">The message</param>
        /// <exception cref="ArgumentNullException">When <paramref name="message"/> is null</exception>
        public void Trace(String message)
        {
            // Only null is rejected. An empty message still prints the bare prefix.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            Console.WriteLine("[TRACE] " + message);
        }

        /// <summary>
        /// Warning messages
        /// </summary>
        /// <param name="message">The message</param>
        /// <exception cref="ArgumentNullException">When <paramref name="message"/> is null</exception>
        public void Warning(String message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            // The prefix is "[WARN]", not "[WARNING]", so anything that filters this output must
            // match it as written.
            Console.WriteLine("[WARN] " + message);
        }

        /// <summary>
        /// Error messages
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="exception">The exception to log</param>
        /// <exception cref="ArgumentNullException">When <paramref name="message"/> or <paramref name="exception"/> is null</exception>
        public void Error(String message, Exception exception)
        {
            // Both arguments are checked before anything is written, so a rejected call prints
            // nothing.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }
            // The exception is formatted through ToString, which includes its type, message and
            // stack trace, so one call can print several lines.
            Console.WriteLine(String.Format("[ERROR] {0}, exception: {1}", message, exception));
        }
    }
}
