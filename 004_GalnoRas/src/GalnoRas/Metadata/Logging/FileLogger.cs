using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Logging
{
    /// <summary>
    /// Implementation of ILogger that forwards all messages to file
    /// </summary>
    [ComVisible(false)]
    public class FileLogger : ILogger, IDisposable
    {
        private StreamWriter streamWriter;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLogger"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public FileLogger(string fileName)
        {
            // FileMode.Append creates the file if it is missing and writes after existing content,
            // so earlier log entries are kept. Write-only access is enough for that.
            var fileStream = File.Open(fileName, FileMode.Append, FileAccess.Write);
            streamWriter = new StreamWriter(fileStream);
        }

        /// <inheritdoc/>
        public void Error(string message, Exception exception)
        {
            streamWriter.WriteLine("Message: " + message);
            streamWriter.WriteLine("Exception: " + exception.Message);
            streamWriter.WriteLine(exception.StackTrace);
            // Each entry is flushed at once, so it reaches the file even if the writer is never
            // closed.
            streamWriter.Flush();
        }

        /// <inheritdoc/>
        public void Trace(string message)
        {
            streamWriter.WriteLine("Message: " + message);
            streamWriter.Flush();
        }

        /// <inheritdoc/>
        public void Warning(string message)
        {
            streamWriter.WriteLine("Message: " + message);
            streamWriter.Flush();
        }

        /// <summary>
        /// Closes the underlying file.
        /// </summary>
        public void Dispose()
        {
            streamWriter.Dispose();
        }
    }
}
