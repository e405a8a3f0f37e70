using System;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Viewer.Interfaces;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// PDF view options specifies how to split PDF into several files
    /// </summary>
    [ComVisible(false)]
    public partial class PdfViewOptions : ViewOptions
    {
        /// <summary>
        /// Each constructor sets this exactly once, after rejecting null or empty input, so it is
        /// never null afterwards.
        /// </summary>
        private readonly IFileStreamFactory fileStreamFactory;

        /// <summary>
        /// Initializes a new instance of the PdfViewOptions class.
        /// </summary>
        /// <param name="createFileStream">The delegate to create file stream.</param>
        /// <exception cref="ArgumentNullException"><paramref name="createFileStream" /> is null.</exception>
        public PdfViewOptions(CreateFileStream createFileStream)
        {
            if(createFileStream == null)
                throw new ArgumentNullException("createFileStream");

            SetCustomFlagOne(false);

            // When no release delegate is given, the shared static ReleaseCallback is used. On
            // first use it is filled with Instance.NullReleaseFileStream, and afterwards whatever
            // it holds is reused, so a value stored there affects every later instance built this
            // way.
            this.fileStreamFactory = new DelegateFileStreamFactory(createFileStream, StreamCallbacks.ReleaseCallback ?? (StreamCallbacks.ReleaseCallback = StreamCallbacks.Instance.NullReleaseFileStream));
        }
        /// <summary>
		/// Initializes a new instance of the PdfViewOptions class.
		/// </summary>
		/// <param name="createFileStream">The delegate to create file stream.</param>
		/// <param name="releaseFileStream">The delegate to release file stream.</param>
		/// <exception cref="ArgumentNullException"><paramref name="createFileStream" /> is null.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="releaseFileStream" /> is null.</exception>
		public PdfViewOptions(CreateFileStream createFileStream, ReleaseFileStream releaseFileStream)
        {
            if(createFileStream == null)
                throw new ArgumentNullException("createFileStream");

            // Both delegates are checked before anything is assigned, so a failed check stores no
            // factory.
            if (releaseFileStream == null)
                throw new ArgumentNullException("releaseFileStream");

            SetCustomFlagOne(false);

            this.fileStreamFactory = new DelegateFileStreamFactory(createFileStream, releaseFileStream);
        }

        /// <summary>
		/// Initializes a new instance of the PdfViewOptions class.
		/// </summary>
		/// <param name="fileStreamFactory">The file stream factory.</param>
		/// <exception cref="ArgumentNullException"><paramref name="fileStreamFactory" /> is null.</exception>
		public PdfViewOptions(IFileStreamFactory fileStreamFactory)
        {
            if (fileStreamFactory == null)
                throw new ArgumentNullException("fileStreamFactory");

            SetCustomFlagOne(false);

            // The factory is kept as passed, so the caller's own instance is the one asked for
            // streams.
            this.fileStreamFactory = fileStreamFactory;
        }

        /// <summary>
        /// Initializes a new instance of the PdfViewOptions class.
        /// </summary>
        /// <param name="outputFilePath">The output file path (directory).</param>
        /// <exception cref="System.ArgumentException">Path cannot be empty or null</exception>
        public PdfViewOptions(string outputFilePath)
        {
            // Only null and the empty string are rejected, so a whitespace-only path passes this
            // check.
            if (String.IsNullOrEmpty(outputFilePath))
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), nameof(outputFilePath));

            this.fileStreamFactory = new FileStreamFactory(outputFilePath);
        }
        /// <summary>
        /// Gets or sets the PDF to TIFF conversion security options.
        /// </summary>
        public Security Security { get; set; }
        /// <summary>
        /// Gets or sets the PDF optimization options.
        /// </summary>
        /// <value>
        /// The PDF optimization options.
        /// </value>
        public PdfOptimizationOptions PdfOptimizationOptions { get; set; }

        /// <summary>
        /// This returns the factory chosen by the constructor, and no constructor leaves it null.
        /// </summary>
        internal IFileStreamFactory GetFileStreamFactory()
        {
            return fileStreamFactory;
        }
        /// <summary>
        /// Sets max width of generated images in PDF file
        /// </summary>
        public int ImageMaxWidth { get; set; }

        /// <summary>
        /// Sets max height of generated images in PDF file
        /// </summary>
        public int ImageMaxHeight { get; set; }

        /// <summary>
        /// Set whether images in PDF need to be resized, sets weight of generated images in PDF file
        /// </summary>
        public int ImageWidth { get; set; }
        /// <summary>
        /// Set whether images in PDF need to be resized, sets height of generated images in PDF file
        /// </summary>
        public int ImageHeight { get; set; }

        [Serializable]
        private sealed partial class StreamCallbacks
        {
            /// <summary>
            /// The field is static, so one callback value is shared by all PdfViewOptions instances
            /// in the AppDomain.
            /// </summary>
            public static ReleaseFileStream ReleaseCallback;
            public static readonly StreamCallbacks Instance = new StreamCallbacks();
        }
    }
}
