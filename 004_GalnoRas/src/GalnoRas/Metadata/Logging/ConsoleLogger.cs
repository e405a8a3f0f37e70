/*
 * Writes every log message to the console with a "Message: " prefix; errors also print the
 * exception's message and stack trace on their own lines.
 */
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Logging
{
    /// <summary>
    /// Implementation of ILogger that forwards all messages to the console
    /// </summary>
    [ComVisible(false)]
    public class ConsoleLogger : ILogger
    {
        /// <inheritdoc/>
        public void Error(string message, Exception exception)
        {
            // Error needs a non-null exception, since its Message and StackTrace are read.
            Console.WriteLine("Message: " + message);
            Console.WriteLine("Exception: " + exception.Message);
            Console.WriteLine(exception.StackTrace);
        }

        /// <inheritdoc/>
        public void Trace(string message)
        {
            Console.WriteLine("Message: " + message);
        }

        /// <inheritdoc/>
        public void Warning(string message)
        {
            Console.WriteLine("Message: " + message);
        }
    }
}
