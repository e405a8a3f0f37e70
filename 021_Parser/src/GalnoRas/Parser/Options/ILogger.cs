using System;

namespace GalnoRas.Parser.Options
{
    // Extend user-defined class with this interface to make it Logger
    /// <summary>
    /// This interface should be implemented by user-defined classes that require logging.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Prints the specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        void Error(string message, Exception exception);

        /// <summary>
        /// Prints the specified warning message.
        /// </summary>
        /// <param name="message">The message.</param>
        void Warning(string message);

        /// <summary>
        /// Prints the specified trace message.
        /// </summary>
        /// <param name="message">The message.</param>
        void Trace(string message);
    }
}
