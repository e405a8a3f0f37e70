namespace GalnoRas.Annotation.Logging
{
    /// <summary>
    /// Defines a logger
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILogger
    {
        /// <summary>
        /// Write an error message
        /// </summary>
        /// <param name="message">
        /// Error message
        /// </param>
        /// <param name="ex">
        /// Error occured exception
        /// </param>
        void Error(string message, System.Exception ex);

        /// <summary>
        /// Write a warning message
        /// </summary>
        /// <param name="message">
        /// Warning message
        /// </param>
        void Warning(string message);
        
        /// <summary>
        /// Write a trace message
        /// </summary>
        /// <param name="message">
        /// Trace message
        /// </param>
        void Trace(string message);
    } // end of interface ILogger.
} // end of namespace GalnoRas.Annotation.Logging
