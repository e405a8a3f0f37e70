using System;

namespace GalnoRas.Comparison.Logging
{
    /// <summary>
    /// Describes the interface of logger.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs error message and exception info. 
        /// </summary>
        /// <param name="message">Logging message.</param>
        /// <param name="ex">Exception that should be logged.</param>
        void Error(string message, Exception ex);

        /// <summary>
        /// Logs warning message. 
        /// </summary>
        /// <param name="message">Message that should be logged.</param>
        void Warning(string message);

        /// <summary>
        /// Logs trace message. 
        /// </summary>
        /// <param name="message">Message that should be logged.</param>
        void Trace(string message);
    }
}
