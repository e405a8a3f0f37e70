namespace GalnoRas.Metadata.Logging
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Implementations receive messages at three levels. Only Error also receives an Exception;
    /// Trace and Warning get text alone.
    /// </summary>
    [ComVisible(false)]
    public interface ILogger
    {
        /// <summary>
        /// Writes the diagnostic message at the error level.
        /// </summary>
        /// <param name="message">A string to be written.</param>
        /// <param name="exception">An Exception whose Message and StackTrace are to be written.</param>
        void Error(string message, Exception exception);

        /// <summary>
        /// Writes the diagnostic message at the trace level.
        /// </summary>
        /// <param name="message">Message string.</param>
        void Trace(string message);

        /// <summary>
        /// Writes the diagnostic message at the warning level.
        /// </summary>
        /// <param name="message">Message string.</param>
        void Warning(string message);
    }
}
