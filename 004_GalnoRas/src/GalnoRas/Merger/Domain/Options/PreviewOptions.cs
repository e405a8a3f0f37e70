using System;
using GalnoRas.Merger.Domain.Common;
using GalnoRas.Merger.Exceptions;

namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents options to control conversion of a whole or part of a document to a preview images.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PreviewOptions : PageOptions, IPreviewOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="previewMode">The preview mode.</param>
        internal PreviewOptions(PreviewMode previewMode)
            
        {
            // Without page arguments the base class default decides which pages are previewed.
            // Only the mode and a new name formatter are set here, so CreateStream and
            // ReleaseStream stay null.
            Initialize(previewMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        internal PreviewOptions(PreviewMode previewMode, int[] pageNumbers)
            :base(pageNumbers)
        { 
            Initialize(previewMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        internal PreviewOptions(PreviewMode previewMode, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(previewMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        internal PreviewOptions(PreviewMode previewMode, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(previewMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="outputDirectoryPath">The output directory path.</param>
        /// <param name="previewMode">The preview mode.</param>
        internal PreviewOptions(string outputDirectoryPath, PreviewMode previewMode)
           
        {
            // The output directory path becomes the formatter's source name. The create and
            // release callbacks are never set on this path.
            Initialize(previewMode, outputDirectoryPath);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="outputDirectoryPath">The output directory path.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        internal PreviewOptions(string outputDirectoryPath, PreviewMode previewMode, int[] pageNumbers)
            :base(pageNumbers)
        {
            Initialize(previewMode, outputDirectoryPath);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="outputDirectoryPath">The output directory path.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        internal PreviewOptions(string outputDirectoryPath, PreviewMode previewMode, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(previewMode, outputDirectoryPath);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="outputDirectoryPath">The output directory path.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        internal PreviewOptions(string outputDirectoryPath, PreviewMode previewMode, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(previewMode, outputDirectoryPath);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="previewMode">The preview mode.</param>
        public PreviewOptions(CreatePageStream createPageStream, PreviewMode previewMode)
        {
            // Passing null as the release callback leaves ReleaseStream null. Code that reads it
            // after this overload must handle a missing release callback.
            Initialize(previewMode);
            Initialize(createPageStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        public PreviewOptions(CreatePageStream createPageStream, PreviewMode previewMode, int[] pageNumbers)
            :base(pageNumbers)
        {
            Initialize(previewMode);
            Initialize(createPageStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        public PreviewOptions(CreatePageStream createPageStream, PreviewMode previewMode, int startNumber, int endNumber)
            : base(startNumber, endNumber)
        {
            Initialize(previewMode);
            Initialize(createPageStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        public PreviewOptions(CreatePageStream createPageStream, PreviewMode previewMode, int startNumber, int endNumber, RangeMode mode)
            : base(startNumber, endNumber, mode)
        {
            Initialize(previewMode);
            Initialize(createPageStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="releasePageStream">The release page stream.</param>
        /// <param name="previewMode">The preview mode.</param>
        public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream, PreviewMode previewMode)
       
        {
            Initialize(previewMode);
            Initialize(createPageStream, releasePageStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="releasePageStream">The release page stream.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream, PreviewMode previewMode, int[] pageNumbers)
            :base(pageNumbers)
        {
            Initialize(previewMode);
            Initialize(createPageStream, releasePageStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="releasePageStream">The release page stream.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream, PreviewMode previewMode, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(previewMode);
            Initialize(createPageStream, releasePageStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="releasePageStream">The release page stream.</param>
        /// <param name="previewMode">The preview mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream, PreviewMode previewMode, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(previewMode);
            Initialize(createPageStream, releasePageStream);
        }

        /// <summary>
        /// Gets the file name options of the preview pages.
        /// </summary>
        /// <value>
        /// The file name options.
        /// </value>
       [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::PreviewNameOptions pathFormatter;
         /// <summary>
         /// Never null after construction, because every constructor runs Initialize(previewMode),
         /// which always creates a formatter.
         /// </summary>
         internal global::PreviewNameOptions GetPathFormatter()
        {
            return this.pathFormatter;
        }

        private void SetPathFormatter(global::PreviewNameOptions value)
        {
            this.pathFormatter = value;
        }

        /// <summary>
        /// Gets or sets the width of the image.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int width;
        /// <summary>
        /// No range check: zero, negative or oversized widths are stored as given.
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }
        /// <summary>
        /// Gets or sets the height of the image.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int height;
        /// <summary>
        /// Stored as given with no range check, like Width.
        /// </summary>
        public int Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets the resolution of the image.
        /// </summary>
        /// <value>
        /// The resolution.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int resolution;
        /// <summary>
        /// No range check is made. Any int, including zero or negative, is kept as set.
        /// </summary>
        public int Resolution
        {
            get
            {
                return this.resolution;
            }
            set
            {
                this.resolution = value;
            }
        }
        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PreviewMode mode;
        /// <summary>
        /// Has no public setter. The mode is fixed once during construction through SetMode.
        /// </summary>
        public PreviewMode Mode
        {
            get
            {
                return this.mode;
            }
        }

        private void SetMode(PreviewMode value)
        {
            this.mode = value;
        }

        /// <summary>
        /// Gets the file stream.
        /// </summary>
        /// <value>
        /// The file stream.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CreatePageStream createStream;
        /// <summary>
        /// Stays null for the constructors that take an output directory or no target at all.
        /// </summary>
        public CreatePageStream CreateStream
        {
            get
            {
                return this.createStream;
            }
        }

        private void SetCreateStream(CreatePageStream value)
        {
            this.createStream = value;
        }

        /// <summary>
        /// Gets the release stream.
        /// </summary>
        /// <value>
        /// The release stream.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ReleasePageStream releaseStream;
        public ReleasePageStream ReleaseStream
        {
            get
            {
                return this.releaseStream;
            }
        }

        private void SetReleaseStream(ReleasePageStream value)
        {
            this.releaseStream = value;
        }

        /// <summary>
        /// Initializes the specified preview mode.
        /// </summary>
        /// <param name="previewMode">The preview mode.</param>
        private void Initialize(PreviewMode previewMode)
        {
            // Each call creates a fresh formatter, so anything set on the previous formatter is
            // lost. Callers that configure the formatter must do so after this call.
            SetMode(previewMode);
            SetPathFormatter(new global::PreviewNameOptions());
        }

        private void Initialize(PreviewMode previewMode, string outputDirectoryPath)
        {
            Initialize(previewMode);
            // Must run after Initialize(previewMode). Otherwise the source name would be set on a
            // formatter that is then replaced.
            GetPathFormatter().SetSourceName(outputDirectoryPath);
        }

        private void Initialize(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            // A null callback leaves the field untouched, so it keeps its default of null.
            if (createPageStream != null)
            {
                SetCreateStream(createPageStream);
            }
            if (releasePageStream != null)
            {
                SetReleaseStream(releasePageStream);
            }
        }

        /// <summary>
        /// Validates the specified file type.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <exception cref="GalnoRas.Merger.Exceptions.FileTypeNotSupportedException">$ (fileType)</exception>
        public void Validate(FileType fileType)
        {
            // The string switch compares ordinally and is case-sensitive, so an upper-case ".TXT"
            // does not match these cases.
            switch (fileType.Extension)
            {
                // Only these three extensions are rejected. Every other extension passes without
                // further checks.
                case ".txt":
                case ".garvira":
                case ".csv":
                    // The message template comes from the shared instance holder and receives the
                    // extension as its only format argument.
                    throw new FileTypeNotSupportedException(string.Format(global::SharedInstanceHolder.GetInstance().PreviewFileTypeNotSupportedMessage, fileType.Extension));
            }
        }

        /// <summary>
        /// Naming is left entirely to the formatter. The page number and extension are passed
        /// through unchanged.
        /// </summary>
        public string GetPathByPageNumber(int pageNumber, string extension)
        {
            return GetPathFormatter().BuildFileName(pageNumber, extension);
        }
    }
}
