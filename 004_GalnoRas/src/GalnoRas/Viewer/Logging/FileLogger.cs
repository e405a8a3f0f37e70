using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Logging
{
    /// <summary>
    /// Class used for logging. Writes all the logs to the file.
    /// </summary>
    [ComVisible(false)]
    public class FileLogger : ILogger
    {
        readonly string fileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLogger"/> class.
        /// </summary>
        /// <param name="fileName">The log file name.</param>
        public FileLogger(string fileName)
        {
            // Not validated here; a null or invalid name fails only on the first log call.
            this.fileName = fileName;
        }

        /// <summary>
        /// Log trace message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        public void Trace(string message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            // Opens the file in append mode on every call, creating it if missing. It is disposed
            // straight away, so each line is flushed before the method returns and no handle is
            // held between calls.
            using (StreamWriter sw = new StreamWriter(fileName, true))
                sw.WriteLine("[TRACE] " + message);
        }

        /// <summary>
        /// Log warning message.
        /// </summary>
        /// <param name="message">Message to log.</param>
        public void Warning(string message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            using (StreamWriter sw = new StreamWriter(fileName, true))
                sw.WriteLine("[WARN] " + message);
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
            
            // The exception's ToString adds its type, message and stack trace, so one entry can
            // span several lines.
            using (StreamWriter sw = new StreamWriter(fileName, true))
                sw.WriteLine($"[ERROR] {message}, exception: {exception}");
        }
    }
}
