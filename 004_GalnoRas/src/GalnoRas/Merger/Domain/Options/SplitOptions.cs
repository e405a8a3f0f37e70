using System;
using GalnoRas.Merger.Domain.Common;
using GalnoRas.Merger.Exceptions;
using GalnoRas.Merger.Domain.Extensions;

namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents options to control splitting of document
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SplitOptions : PageOptions, ISplitOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="pageNumbers">The page numbers.</param>
        /// <param name="splitMode">The split mode.</param>
        internal SplitOptions(int[] pageNumbers, SplitMode splitMode)
            :base(pageNumbers)
        {
            // Internal constructors without a path or callback only set the mode and a new
            // formatter. The path format and both stream callbacks stay unset.
            Initialize(splitMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="splitMode">The split mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        internal SplitOptions(SplitMode splitMode, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(splitMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="splitMode">The split mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        internal SplitOptions(SplitMode splitMode, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(splitMode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        public SplitOptions(string filePathFormat, int[] pageNumbers)
            :base(pageNumbers)
        {
            // Public overloads without a SplitMode argument always default to SplitMode.Pages.
            // Explicit modes with page ranges are only reachable through internal overloads.
            Initialize(SplitMode.Pages, filePathFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        /// <param name="splitMode">The split mode.</param>
        public SplitOptions(string filePathFormat, int[] pageNumbers, SplitMode splitMode)
           :base(pageNumbers)
        {
            // The filePathFormat given here is applied after the formatter is created, so it
            // survives construction.
            Initialize(splitMode, filePathFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        public SplitOptions(string filePathFormat, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(SplitMode.Pages, filePathFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <param name="splitMode">The split mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        internal SplitOptions(string filePathFormat, SplitMode splitMode, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            // Internal: the public range overloads fix the mode at SplitMode.Pages.
            Initialize(splitMode, filePathFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        public SplitOptions(string filePathFormat, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(SplitMode.Pages, filePathFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <param name="splitMode">The split mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        internal SplitOptions(string filePathFormat, SplitMode splitMode, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(splitMode, filePathFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        public SplitOptions(CreateSplitStream createSplitStream)
            
        {
            // Stream-based constructors never call SetFilePathFormat, so the formatter keeps its
            // own defaults.
            Initialize(SplitMode.Pages);
            // Passing null as the release callback leaves ReleaseStream null.
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        public SplitOptions(CreateSplitStream createSplitStream, int[] pageNumbers)
            :base(pageNumbers)
        {
            Initialize(SplitMode.Pages);
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        /// <param name="splitMode">The split mode.</param>
        public SplitOptions(CreateSplitStream createSplitStream, int[] pageNumbers, SplitMode splitMode)
            :base(pageNumbers)
        {
            Initialize(splitMode);
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        public SplitOptions(CreateSplitStream createSplitStream, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(SplitMode.Pages);
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="splitMode">The split mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        internal SplitOptions(CreateSplitStream createSplitStream, SplitMode splitMode, int startNumber, int endNumber)
            : base(startNumber, endNumber)
        {
            Initialize(splitMode);
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        public SplitOptions(CreateSplitStream createSplitStream, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(SplitMode.Pages);
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="splitMode">The split mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        internal SplitOptions(CreateSplitStream createSplitStream, SplitMode splitMode, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(splitMode);
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        public SplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream)
           
        {
            Initialize(SplitMode.Pages);
            Initialize(createSplitStream, releaseSplitStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        public SplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream, int[] pageNumbers)
            :base(pageNumbers)
        {
            Initialize(SplitMode.Pages);
            Initialize(createSplitStream, releaseSplitStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        /// <param name="splitMode">The split mode.</param>
        public SplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream, int[] pageNumbers, SplitMode splitMode)
            :base(pageNumbers)
        {
            Initialize(splitMode);
            Initialize(createSplitStream, releaseSplitStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        public SplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(SplitMode.Pages);
            Initialize(createSplitStream, releaseSplitStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        /// <param name="splitMode">The split mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        internal SplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream, SplitMode splitMode, int startNumber, int endNumber)
            :base(startNumber, endNumber)
        {
            Initialize(splitMode);
            Initialize(createSplitStream, releaseSplitStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        public SplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(SplitMode.Pages);
            Initialize(createSplitStream, releaseSplitStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        /// <param name="splitMode">The split mode.</param>
        /// <param name="startNumber">The start number.</param>
        /// <param name="endNumber">The end number.</param>
        /// <param name="mode">The mode.</param>
        internal SplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream, SplitMode splitMode, int startNumber, int endNumber, RangeMode mode)
            :base(startNumber, endNumber, mode)
        {
            Initialize(splitMode);
            Initialize(createSplitStream, releaseSplitStream);
        }

        /// <summary>
        /// Gets the file path formatter.
        /// </summary>
        /// <value>
        /// The file path formatter.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::SplitPathFormatter pathFormatter;
        /// <summary>
        /// Never null after construction, because every constructor ends up in
        /// Initialize(SplitMode), which always creates a formatter.
        /// </summary>
        internal global::SplitPathFormatter GetPathFormatter()
        {
            return this.pathFormatter;
        }

        private void SetPathFormatter(global::SplitPathFormatter value)
        {
            this.pathFormatter = value;
        }

        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SplitMode mode;
        /// <summary>
        /// Read-only publicly. It is set once during construction and defaults to SplitMode.Pages
        /// when no mode is given.
        /// </summary>
        public SplitMode Mode
        {
            get
            {
                return this.mode;
            }
        }

        private void SetMode(SplitMode value)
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
        private CreateSplitStream createStream;
        /// <summary>
        /// Stays null for the path-based and internal page-only constructors.
        /// </summary>
        public CreateSplitStream CreateStream
        {
            get
            {
                return this.createStream;
            }
        }

        private void SetCreateStream(CreateSplitStream value)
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
        private ReleaseSplitStream releaseStream;
        /// <summary>
        /// Null unless a non-null release callback was passed to a constructor.
        /// </summary>
        public ReleaseSplitStream ReleaseStream
        {
            get
            {
                return this.releaseStream;
            }
        }

        private void SetReleaseStream(ReleaseSplitStream value)
        {
            this.releaseStream = value;
        }

        /// <summary>
        /// Initializes the specified split mode.
        /// </summary>
        /// <param name="splitMode">The split mode.</param>
        private void Initialize(SplitMode splitMode)
        {
            // Each call replaces the formatter, discarding any path format set on the previous
            // one.
            SetMode(splitMode);
            SetPathFormatter(new global::SplitPathFormatter());
        }

        private void Initialize(SplitMode splitMode, string outputDirectoryPath)
        {
            Initialize(splitMode);
            // Must follow Initialize(splitMode), or the path format would land on a formatter that
            // is then thrown away. The constructors pass filePathFormat into this parameter.
            GetPathFormatter().SetFilePathFormat(outputDirectoryPath);
        }

        private void Initialize(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream)
        {
            // Each callback is checked on its own. A null release callback leaves ReleaseStream
            // null while CreateStream is still set.
            if (createSplitStream != null)
            {
                SetCreateStream(createSplitStream);
            }
            if (releaseSplitStream != null)
            {
                SetReleaseStream(releaseSplitStream);
            }
        }

        /// <summary>
        /// Validates the specified file type.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <exception cref="GalnoRas.Merger.Exceptions.FileTypeNotSupportedException">$ (fileType)</exception>
        public void Validate(FileType fileType)
        {
            // Ordinal, case-sensitive comparison, so only these exact lower-case extensions are
            // rejected.
            switch (fileType.Extension)
            {
                // Every extension other than these three is accepted here without further checks.
                case ".txt":
                case ".garvira":
                case ".csv":
                    // The message template comes from the shared instance holder, with the
                    // rejected extension as its only format argument.
                    throw new FileTypeNotSupportedException(string.Format(global::SharedInstanceHolder.GetInstance().SplitFileTypeNotSupportedMessage, fileType.Extension));
            }
        }

        /// <summary>
        /// The index and extension go straight to the formatter, which alone decides numbering and
        /// layout.
        /// </summary>
        public string GetPathByIndex(int index, string extension)
        {
            return GetPathFormatter().BuildFilePath(index, extension);
        }
    }
}
