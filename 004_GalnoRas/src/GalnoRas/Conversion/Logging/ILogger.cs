using System;

namespace GalnoRas.Conversion.Logging
{
    /// <summary>
    /// Describes the interface of logger.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs trace message. 
        /// </summary>
        /// <param name="message">Message that should be logged.</param>
        void Trace(string message);

        /// <summary>
        /// Logs warning message. 
        /// </summary>
        /// <param name="message">Message that should be logged.</param>
        void Warning(string message);

        /// <summary>
        /// Logs error message and exception info. 
        /// </summary>
        /// <param name="message">Logging message.</param>
        /// <param name="exception">Exception that should be logged.</param>
        void Error(string message, Exception exception);
    }
}
