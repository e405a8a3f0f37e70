/*
 * Writes log messages to standard output, one line per call, prefixed with the severity tag.
 */
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Comparison.Logging
{
    /// <summary>
    /// Represents logger to log to console.
    /// </summary>
    [ComVisible(false)]
    public sealed class ConsoleLogger : ILogger
    {
        public void Error(string message, Exception ex)
        {
            // The exception is formatted with its ToString, which includes the type, message and
            // stack trace. A null exception leaves the text after "exception:" empty.
            Console.WriteLine(string.Format("[ERROR] {0}, exception: {1}", message, ex));
        }

        public void Warning(string message)
        {
            Console.WriteLine("[WARN] " + message);
        }

        public void Trace(string message)
        {
            Console.WriteLine("[TRACE] " + message);
        }
    }
}
