namespace GalnoRas.Search.Options
{
    using System;
    using System.IO;

    /// <summary>
    /// Represents options for safe document content extraction in a separate process.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SeparateProcessOptions
    {
        private bool extractInSeparateProcess;

        private TimeSpan timeout;

        private string assemblyPath;

        internal SeparateProcessOptions()
        {
            this.ExtractInSeparateProcess = false;
            // The default timeout is 10 minutes (0 hours, 10 minutes, 0 seconds).
            this.Timeout = new TimeSpan(0, 10, 0);
            this.AssemblyPath = null;
        }

        /// <summary>
        /// The read order must match WriteTo: flag, timeout, then path.
        /// </summary>
        internal SeparateProcessOptions(System.IO.Stream stream)
        {
            this.ExtractInSeparateProcess = BinarySerializer.ReadBool(stream);
            this.Timeout = BinarySerializer.ReadTimeSpan(stream);
            // The path is read as a nullable string, so the default null path survives a round
            // trip.
            this.AssemblyPath = BinarySerializer.ReadNullableString(stream);
        }

        /// <summary>
        /// Copies every field. A field added to this class must also be copied here, or clones will
        /// carry its default.
        /// </summary>
        internal SeparateProcessOptions Clone()
        {
            var result = new SeparateProcessOptions();
            result.ExtractInSeparateProcess = this.ExtractInSeparateProcess;
            result.Timeout = this.Timeout;
            result.AssemblyPath = this.AssemblyPath;
            return result;
        }

        /// <summary>
        /// Gets or sets a value indicating whether document content extraction is performed in a separate process.
        /// </summary>
        public bool ExtractInSeparateProcess
        {
            get { return this.extractInSeparateProcess; }
            set { this.extractInSeparateProcess = value; }
        }

        /// <summary>
        /// Gets or sets a time interval to wait main thread while document content extraction.
        /// </summary>
        public TimeSpan Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }

        /// <summary>
        /// Gets or sets a full path of GalnoRas.Total.dll assembly.
        /// </summary>
        public string AssemblyPath
        {
            get { return this.assemblyPath; }
            set { this.assemblyPath = value; }
        }

        /// <summary>
        /// The format is the flag, then the timeout, then the nullable path. The stream constructor
        /// reads in this same order.
        /// </summary>
        internal void WriteTo(System.IO.Stream stream)
        {
            BinarySerializer.Write(this.ExtractInSeparateProcess, stream);
            BinarySerializer.Write(this.Timeout, stream);
            BinarySerializer.WriteNullableString(this.AssemblyPath, stream);
        }
    }
}
