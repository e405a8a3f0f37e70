namespace GalnoRas.Conversion
{
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using GalnoRas.Conversion.FileTypes;

    /// <summary>
    /// Context object you can use to set source file name which must be converted.
    /// </summary>
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public sealed class LoadContext
    {
        /// <summary>
        /// The source file name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string sourceFileName;

        /// <summary>
        /// The source format
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FileType sourceFormat;

        /// <summary>
        /// The document stream
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Stream documentStream;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadContext"/> class.
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="documentStream">The document stream.</param>
        internal LoadContext(string sourceFileName, FileType fileType, Stream documentStream)
        {
            // The setters are private, so the name and format are fixed once construction ends.
            // Null is accepted for either.
            this.SetSourceFileName(sourceFileName);
            this.SetSourceFormat(fileType);
            // The stream is kept as passed. This class neither copies nor disposes it.
            this.documentStream = documentStream;
        }

        /// <summary>
        /// Gets name of the source file.
        /// </summary>
        /// <value>
        /// Name of the source file.
        /// </value>
        public string SourceFileName => this.sourceFileName;

        /// <summary>
        /// Sets name of the source file.
        /// </summary>
        /// <param name="value">Name of the source file.</param>
        private void SetSourceFileName(string value)
        {
            this.sourceFileName = value;
        }

        /// <summary>
        /// Gets the source format.
        /// </summary>
        /// <value>
        /// The source format.
        /// </value>
        public FileType SourceFormat => this.sourceFormat;

        /// <summary>
        /// Sets the source format.
        /// </summary>
        /// <param name="value">The source format.</param>
        private void SetSourceFormat(FileType value)
        {
            this.sourceFormat = value;
        }

        /// <summary>
        /// Gets the document stream.
        /// </summary>
        internal Stream GetSourceStream() => this.documentStream;
    }
}
