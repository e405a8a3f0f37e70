using GalnoRas.Merger.Domain.Common;
using GalnoRas.Merger.Domain.Extensions;
using GalnoRas.Merger.Exceptions;
using System;

namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents options to control splitting of document
    /// </summary>
    /// <seealso cref="ITextSplitOptions" />
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TextSplitOptions : ITextSplitOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextSplitOptions"/> class.
        /// </summary>
        /// <param name="lineNumbers">The line numbers.</param>
        internal TextSplitOptions(int[] lineNumbers)
        {
            // Defaults the mode to TextSplitMode.Lines. The lineNumbers array is stored by
            // reference, so later changes by the caller show through LineNumbers.
            Initialize(TextSplitMode.Lines, lineNumbers);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSplitOptions"/> class.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="lineNumbers">The line numbers.</param>
        internal TextSplitOptions(TextSplitMode mode, int[] lineNumbers)
        {
            Initialize(mode, lineNumbers);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSplitOptions"/> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <param name="lineNumbers">The line numbers.</param>
        public TextSplitOptions(string filePathFormat, int[] lineNumbers)
            : this(lineNumbers)
        {
            // The chained constructor has already stored the mode and lines. This call creates the
            // formatter again and then applies the path format, which the chained constructor
            // leaves unset.
            Initialize(TextSplitMode.Lines, lineNumbers, filePathFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSplitOptions"/> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="lineNumbers">The line numbers.</param>
        public TextSplitOptions(string filePathFormat, TextSplitMode mode, int[] lineNumbers)
            : this(mode, lineNumbers)
        {
            // Same pattern as the path overload above, but with the caller's mode instead of
            // Lines.
            Initialize(mode, lineNumbers, filePathFormat);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="lineNumbers">The line numbers.</param>
        public TextSplitOptions(CreateSplitStream createSplitStream, int[] lineNumbers)
        {
            // Stream-based constructors never set a path format, so the formatter keeps its
            // defaults.
            Initialize(TextSplitMode.Lines, lineNumbers);
            // Passing null as the release callback leaves ReleaseStream null.
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="lineNumbers">The line numbers.</param>
        public TextSplitOptions(CreateSplitStream createSplitStream, TextSplitMode mode, int[] lineNumbers)
        {
            Initialize(mode, lineNumbers);
            Initialize(createSplitStream, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        /// <param name="lineNumbers">The line numbers.</param>
        public TextSplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream, int[] lineNumbers)
        {
            Initialize(TextSplitMode.Lines, lineNumbers);
            Initialize(createSplitStream, releaseSplitStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSplitOptions"/> class.
        /// </summary>
        /// <param name="createSplitStream">The create split stream.</param>
        /// <param name="releaseSplitStream">The release split stream.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="lineNumbers">The line numbers.</param>
        public TextSplitOptions(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream, TextSplitMode mode, int[] lineNumbers)
        {
            Initialize(mode, lineNumbers);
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
        /// Never null after construction, because every constructor runs Initialize(mode,
        /// lineNumbers), which always creates a formatter.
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
        private TextSplitMode mode;
        public TextSplitMode Mode
        {
            get
            {
                return this.mode;
            }
        }

        private void SetMode(TextSplitMode value)
        {
            this.mode = value;
        }

        /// <summary>
        /// Gets the line numbers.
        /// </summary>
        /// <value>
        /// The line numbers.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int[] lineNumbers;
        /// <summary>
        /// Returns the stored array itself, unsorted and unchecked. It is null if null was passed
        /// to the constructor.
        /// </summary>
        public int[] LineNumbers
        {
            get
            {
                return this.lineNumbers;
            }
        }

        private void SetLineNumbers(int[] value)
        {
            this.lineNumbers = value;
        }

        /// <summary>
        /// Gets the file stream.
        /// </summary>
        /// <value>
        /// The file stream.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CreateSplitStream createStream;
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
        /// Initializes the specified mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="lineNumbers">The line numbers.</param>
        private void Initialize(TextSplitMode mode, int[] lineNumbers)
        {
            // Mode, lines and a fresh formatter are set together. Calling this again replaces all
            // three, including any path format already applied.
            SetMode(mode);
            SetLineNumbers(lineNumbers);
            SetPathFormatter(new global::SplitPathFormatter());
        }

        private void Initialize(TextSplitMode mode, int[] lineNumbers, string outputDirectoryPath)
        {
            Initialize(mode, lineNumbers);
            // Must come after the call above. Otherwise the path format would be lost when the
            // formatter is replaced.
            GetPathFormatter().SetFilePathFormat(outputDirectoryPath);
        }

        private void Initialize(CreateSplitStream createSplitStream, ReleaseSplitStream releaseSplitStream)
        {
            // A null callback leaves the field at its default of null.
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
        /// <exception cref="GalnoRas.Merger.Exceptions.FileTypeNotSupportedException"></exception>
        public void Validate(FileType fileType)
        {
            // Acceptance is decided only by FileType.IsText: any type it does not report as text
            // is rejected.
            if (!FileType.IsText(fileType))
            {
                // The message template comes from the shared instance holder, with the extension
                // as its only format argument.
                throw new FileTypeNotSupportedException(string.Format(global::SharedInstanceHolder.GetInstance().TextSplitFileTypeNotSupportedMessage, fileType.Extension));
            }
        }

        /// <summary>
        /// The index and extension are passed unchanged to the formatter, which decides how output
        /// files are named.
        /// </summary>
        public string GetPathByIndex(int index, string extension)
        {
            return GetPathFormatter().BuildFilePath(index, extension);
        }
    }
}
