namespace GalnoRas.Editor
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    using GalnoRas.Editor.Common;
    using GalnoRas.Editor.FieldManagement;
    using GalnoRas.Editor.Formats.Abstraction;
    using GalnoRas.Editor.HtmlCss.CssOptimization;
    using GalnoRas.Editor.HtmlCss.Exceptions;
    using GalnoRas.Editor.HtmlCss.Exceptions.InternalServerError.PluginLoad;
    using GalnoRas.Editor.HtmlCss.Resources;
    using GalnoRas.Editor.Logging;
    using GalnoRas.Editor.Num;
    using GalnoRas.Editor.Options;
    using GalnoRas.Editor.Words.FieldManagement;
    #endregion

    /// <summary>
    /// Provides methods for editing documents.
    /// </summary>
    /// <threadsafety instance="false"/>
    [ComVisible(false)]
    public sealed partial class Editor : IDisposable, IAuxDisposable
    {
        #region Fields
        /// <summary>
        /// The input filepath.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly string inputFilepath;

        /// <summary>
        /// The loaded document stream.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Stream loadedDocumentStream;

        /// <summary>
        /// The load options.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ILoadOptions loadOptions;

        /// <summary>
        /// The default position in the input or loaded stream.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly long defaultStreamPosition;

        /// <summary>
        /// The disposed.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool disposed;
        /// <summary>
        /// Every FormFieldManager returned by the FormFieldManager property shares this instance,
        /// and Dispose releases it along with the editor.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly OfficeDocumentsContainer exporterImagesStorage;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class.
        /// </summary>
        /// <param name="format">The document format.</param>
        public Editor(DocumentFormatBase format)
        {
            // The storage is created first because DocumentStreams.Create takes it as an argument.
            this.exporterImagesStorage = new OfficeDocumentsContainer();
            this.loadedDocumentStream = DocumentStreams.Create(format, this.exporterImagesStorage);

            // The blank document is rewound so reads start at byte 0, matching
            // defaultStreamPosition. inputFilepath stays null, so Dispose leaves this stream open.
            this.loadedDocumentStream.Seek(0, SeekOrigin.Begin);
            this.defaultStreamPosition = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class.
        /// </summary>
        /// <param name="document">The document stream obtained directly. This stream will be copied in MemoryStream.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <exception cref="ArgumentNullException">If one argument has a NULL value.</exception>
        /// <exception cref="ArgumentException">If one argument is inconsistent.</exception>
        /// <threadsafety instance="false"/>
        public Editor(Stream document, ILoadOptions loadOptions)
        {
            // Check the input arguments
            if (document == null)
            {
                throw new ArgumentNullException(
                    "document", "Document stream cannot be null");
            }

            // The caller's stream is copied from its current position to its end, so the editor
            // does not depend on that stream after construction.
            this.loadedDocumentStream = new MemoryStream();
            try
            {
                document.CopyTo(this.loadedDocumentStream);
                this.loadedDocumentStream.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception ex)
            {
                // Any failure while copying is reported as an ArgumentException for "document",
                // with the original exception kept as the inner exception.
                throw new ArgumentException("Exception occurred during copying the document stream", "document", ex);
            }

            long length;
            try
            {
                length = this.loadedDocumentStream.Length;
            }
            catch (ObjectDisposedException)
            {
                throw new ArgumentException("Delegate has returned an already disposed stream", "document");
            }

            if (length == 0)
            {
                throw new ArgumentException(
                    "Input document stream has a zero length", "document");
            }

            // The copy was rewound, so Position is 0 here and only a one-byte document is
            // rejected: Length 1 gives 0 >= 0.
            if (this.loadedDocumentStream.Position >= length - 1)
            {
                throw new ArgumentException(
                    "Position in the input document stream points to the last byte",
                    "document");
            }

            if (!this.loadedDocumentStream.CanRead)
            {
                throw new ArgumentException(
                    "Input document stream should be readable", "document");
            }

            // This is always 0 after the rewind. UndoStreamReading returns the stream to this
            // position.
            this.defaultStreamPosition = this.loadedDocumentStream.Position;
            this.inputFilepath = null;
            // A null loadOptions leaves the field null, so form field calls pass a null password.
            if (loadOptions != null)
            {
                this.loadOptions = loadOptions;
            }

            // inputFilepath is null, so Dispose does not dispose this MemoryStream.
            this.exporterImagesStorage = new OfficeDocumentsContainer();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class.
        /// </summary>
        /// <param name="filePath">The input file path.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <exception cref="ArgumentNullException">If one argument is NULL.</exception>
        /// <exception cref="ArgumentException">If one argument contains inconsistent data.</exception>
        /// <exception cref="FileNotFoundException">If a file has not been found.</exception>
        /// <threadsafety instance="false"/>
        public Editor(string filePath, ILoadOptions loadOptions)
        {
            // Check the input arguments
            if (string.IsNullOrWhiteSpace(filePath))
            {
                // A null path also fails here, because IsNullOrWhiteSpace is true for null. The
                // result is an ArgumentException, not an ArgumentNullException.
                throw new ArgumentException(
                    "Specified file path cannot be an empty string or contain only whitespaces", "filePath");
            }

            // A relative path is checked against the current directory. File.Exists also returns
            // false for directories and for files the caller cannot access.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException($"File with absolute rooted path '{filePath}' was not found");
            }

            // The file is opened read-only with FileShare.Read, so other readers can open it but
            // writers are refused. The buffer is 4096 bytes and asynchronous I/O is enabled. The
            // file stays open until Dispose, which closes it because inputFilepath is set.
            this.loadedDocumentStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true);

            this.defaultStreamPosition = 0;
            this.inputFilepath = filePath;
            if (loadOptions != null)
            {
                this.loadOptions = loadOptions;
            }

            this.exporterImagesStorage = new OfficeDocumentsContainer();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class.
        /// </summary>
        /// <param name="newDocumentAction">Loading new document action.</param>
        /// <param name="format">The document format.</param>
        [Obsolete("This constructor is obsolete and will be removed in the future 24.9 version. Please use the constructor 'public Editor(IDocumentFormat format)' instead.")]
        public Editor(Action<Stream> newDocumentAction, IDocumentFormat format)
        {
            this.exporterImagesStorage = new OfficeDocumentsContainer();
            Stream emptyDocument = DocumentStreams.Create(format, this.exporterImagesStorage);

            // The action may write into or move within the blank document. A null action or an
            // exception it throws ends construction.
            newDocumentAction(emptyDocument);

            // The stream is rewound after the action, because the action may have left the
            // position anywhere.
            emptyDocument.Seek(0, SeekOrigin.Begin);
            this.defaultStreamPosition = 0;
            this.loadedDocumentStream = emptyDocument;
            this.inputFilepath = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class using a source document stream.
        /// </summary>
        /// <param name="document">The delegate to access obtaining a document stream.</param>
        /// <param name="loadOptions">The delegate to access load options.</param>
        /// <param name="associateImageManager">The delegate to associate image manager.</param>
        /// <exception cref="ArgumentNullException">If one argument has a NULL value.</exception>
        /// <exception cref="ArgumentException">If one argument is inconsistent.</exception>
        /// <threadsafety instance="false"/>
        [Obsolete("This constructor is obsolete and will be removed in the future 24.12 version. Please use the constructor 'public Editor(IDocumentFormat format)' instead.")]
        internal Editor(Func<Stream> document, Func<ILoadOptions> loadOptions, Func<HtmlSettings> associateImageManager)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document", "Delegate instance cannot be NULL");
            }

            Stream inputStream;
            try
            {
                // Exceptions thrown by the caller's delegate are wrapped in an ArgumentException,
                // with the original kept as the inner exception.
                inputStream = document();
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    "Exception has occured during invoking a stream from a user-specified delegate", "document", ex);
            }

            if (inputStream == null)
            {
                throw new ArgumentNullException(
                    "document", "User-specified delegate has returned a NULL stream");
            }

            long length;
            try
            {
                length = inputStream.Length;
            }
            catch (ObjectDisposedException)
            {
                throw new ArgumentException("Delegate has returned an already disposed stream", "document");
            }

            if (length == 0)
            {
                throw new ArgumentException(
                    "Input document stream, which was obtained from the user-specified delegate, has a zero length",
                    "document");
            }

            // At least two bytes must remain after Position. For example, with Length 10, Position
            // 9 is rejected and Position 8 is accepted.
            if (inputStream.Position >= length - 1)
            {
                throw new ArgumentException(
                    "Position in the input document stream, which was obtained from the user-specified delegate, points to the last byte",
                    "document");
            }

            if (!inputStream.CanRead)
            {
                throw new ArgumentException(
                    "Input document stream, which was obtained from the user-specified delegate, should be readable",
                    "document");
            }

            // A non-zero starting position is allowed, and UndoStreamReading returns to it.
            this.defaultStreamPosition = inputStream.Position;
            // The delegate's stream is used directly, not copied. inputFilepath is null, so
            // Dispose leaves it open and the caller keeps ownership.
            this.loadedDocumentStream = inputStream;
            this.inputFilepath = null;

            if (associateImageManager != null)
            {
                // The image-manager delegate runs before the load-options delegate, and its result
                // is discarded. Exceptions from either delegate propagate unwrapped.
                associateImageManager.Invoke();
            }
            if (loadOptions != null)
            {
                this.loadOptions = loadOptions();
            }

            this.exporterImagesStorage = new OfficeDocumentsContainer();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class using path to source documents.
        /// </summary>
        /// <param name="path">The path to the source document.</param>
        /// <param name="loadOptions">The delegate to access load options.</param>
        /// <param name="associateImageManager">The delegate to associate image manager.</param>
        /// <exception cref="ArgumentNullException">If one argument has a NULL value.</exception>
        /// <exception cref="ArgumentException">If one argument is inconsistent.</exception>
        /// <threadsafety instance="false"/>
        [Obsolete("This constructor is obsolete and will be removed in the future 24.12 version. Please use the constructor 'public Editor(IDocumentFormat format)' instead.")]
        internal Editor(string path, Func<ILoadOptions> loadOptions, Func<HtmlSettings> associateImageManager)
        {
            if (path == null)
            {
                // The parameter name reported is "filePath", to match the other path constructor.
                throw new ArgumentNullException("filePath");
            }
            if (TextDirectionAlt.IsBlankOrWhitespace(path))
            {
                throw new ArgumentException(
                    "Specified file path cannot be an empty string or contain only whitespaces", "filePath");
            }

            string localFilepath = null;
            // A drive-letter or UNC path that does not exist fails immediately, without the
            // directory search below.
            if (IsPathRootedLocally(path))
            {
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException(
                        string.Format(
                            "File with absolute rooted path '{0}' was not found",
                            path));
                }
            }

            // A path that resolves from the current directory is used as is. This includes
            // relative paths and paths rooted only with "\".
            if (File.Exists(path))
            {
                // The source file path was specified absolute, the directory can be located without additional efforts.
                localFilepath = path;
            }
            else
            {
                // Trying to find a file at current directory or any other where .dll/exe is located
                string assemblyExecutableDirectoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string applicationBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // The search looks in the executing assembly's directory first. The application
                // base directory is searched only if it differs, ignoring case.
                var locations = new List<string>(2) { assemblyExecutableDirectoryPath };

                if (!string.Equals(assemblyExecutableDirectoryPath, applicationBaseDirectory, StringComparison.OrdinalIgnoreCase))
                {
                    locations.Add(applicationBaseDirectory);
                }

                foreach (string directory in locations)
                {
                    // Leading separators are stripped because Path.Combine returns the second
                    // argument alone when it is rooted. "\docs\a.docx" would otherwise drop the
                    // search directory.
                    string combinedPath = Path.Combine(directory, path.TrimStart('/', '\\'));
                    if (File.Exists(combinedPath))
                    {
                        localFilepath = combinedPath;
                        break;
                    }
                }

                if (localFilepath == null)
                {
                    // The message gives the file and sub-folder counts of each searched directory
                    // to help diagnose the failure. Listing a directory that cannot be read throws
                    // instead.
                    string exeLocationString = string.Format(
                        "'{0}' (contains {1} files and {2} sub-folders)",
                        locations[0],
                        Directory.GetFiles(locations[0]).Length,
                        Directory.GetDirectories(locations[0]).Length);
                    string dllLocationString = string.Empty;
                    if (locations.Count == 2)
                    {
                        dllLocationString = string.Format(
                            "'{0}' (contains {1} files and {2} sub-folders)",
                            locations[1],
                            Directory.GetFiles(locations[1]).Length,
                            Directory.GetDirectories(locations[1]).Length);
                    }

                    throw new FileNotFoundException(
                        string.Format(
                            "File with relative path '{0}' was not found, searching was performed in {1} location(s): {2}",
                            path,
                            locations.Count,
                            locations.Count == 2
                                ? string.Format("{0} and {1}", exeLocationString, dllLocationString)
                                : exeLocationString));
                }
            }

            // The file can disappear between the search and this point, so its existence is
            // checked again before opening.
            var fileInfo = new FileInfo(localFilepath);
            if (!fileInfo.Exists)
            {
                throw new FileNotFoundException(
                    string.Format(
                        "Internal error - File with path '{0}', transformed to '{1}', is absent",
                        path,
                        localFilepath));
            }

            Stream inputStream = fileInfo.OpenRead();
            this.defaultStreamPosition = 0;
            this.loadedDocumentStream = inputStream; 
            // The path as given is stored, not the resolved one. Because it is non-null, Dispose
            // closes this stream.
            this.inputFilepath = path;

            if (associateImageManager != null)
            {
                associateImageManager.Invoke();
            }
            if (loadOptions != null)
            {
                this.loadOptions = loadOptions();
            }

            this.exporterImagesStorage = new OfficeDocumentsContainer();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets access to API to manipulate with FormFields in document.
        /// </summary>
        public FormFieldManager FormFieldManager
        {
            get
            {
                // A new manager is created on every get. It shares the editor's stream, options
                // and storage, and the stream is not rewound first.
                return new FormFieldManager(this.loadedDocumentStream, this.loadOptions, this.exporterImagesStorage);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns the stream to the position recorded at construction, so a later read starts
        /// where the document began. A stream that cannot seek is left where it is.
        /// </summary>
        private void UndoStreamReading()
        {
            if (this.loadedDocumentStream != null && this.loadedDocumentStream.Position != this.defaultStreamPosition)
            {
                // The specified stream can be recycled by a caller, returning the stream to its initial state
                if (loadedDocumentStream.CanSeek)
                {
                    loadedDocumentStream.Position = this.defaultStreamPosition;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified path to some directory is rooted with locally indetified drive.
        /// </summary>
        /// <param name="path">The input path to be evaluated.</param>
        /// <returns>True, if path is identified as being rooted locally.</returns>
        private static bool IsPathRootedLocally(string path)
        {
            // Blank paths and paths with invalid characters count as not rooted. This check runs
            // before Path.IsPathRooted, which throws on invalid characters under .NET Framework.
            if (!TextDirectionAlt.IsBlankOrWhitespace(path) && path.IndexOfAny(Path.GetInvalidPathChars()) == -1)
            {
                // Though path is being rooted, it can be, for example @"/documents/folder"
                if (Path.IsPathRooted(path))
                {
                    // "C:\docs\a.docx" has the root "C:\" and returns true.
                    // "\\server\share\a.docx" has the root "\\server\share" and returns true.
                    // "\docs\a.docx" has the root "\" and returns false.
                    string pathRoot = Path.GetPathRoot(path);

                    // @"\" should be excluded
                    return !pathRoot.Equals(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal);
                }
            }

            return false;
        }

        /// <summary>
        /// Edits the specified document stream.
        /// </summary>
        /// <param name="editOptions">The edit options.</param>
        /// <returns>
        /// The result of edit converting.
        /// </returns>
        public EditableDocument Edit(IEditOptions editOptions)
        {
            try
            {
                return InternalEdit(editOptions);
            }
            catch (TypeInitializationException ex)
            {
                // A type initializer failure is unwrapped for these inner types, so callers see
                // the original exception. Throwing the inner exception resets its stack trace. Any
                // other inner type is rethrown inside the wrapper.
                if (ex.InnerException is TypeLoadException ||
                    ex.InnerException is FileNotFoundException ||
                    ex.InnerException is PluginLoadException)
                    throw ex.InnerException;
                // The section below can only be accessed when a support plugin has thrown a TypeInitializationException type of exception that is not inner for TypeLoadException
                // This scenario should never occur under normal circumtances since TypeLoadException is the only type that goes up to this level.
                // Nevertheless, these rethrown statements are here just to conform the Total's behaviour in this method to the behaviour of the other classes.
                if (ex.InnerException is ArgumentNullException)
                    throw ex.InnerException;
                if (ex.InnerException is ArgumentException)
                    throw ex.InnerException;
                throw;
            }
        }

        /// <summary>
        /// Edits the specified document stream.
        /// </summary>
        /// <returns>
        /// The result of edit converting.
        /// </returns>
        public EditableDocument Edit()
        {
            return this.Edit(null);
        }

        /// <summary>
        /// Saves the specified document stream.
        /// </summary>
        /// <param name="inputDocument">Input document.</param>
        /// <param name="outputDocument">Output stream for save document.</param>
        /// <param name="saveOptions">The save options.</param>
        public void Save(EditableDocument inputDocument, Stream outputDocument, ISaveOptions saveOptions)
        {
            InternalSave(inputDocument, outputDocument, saveOptions);
        }

        /// <summary>
        /// Saves the specified document stream.
        /// </summary>
        /// <param name="inputDocument">Input document.</param>
        /// <param name="filePath">Output file path for save document.</param>
        /// <param name="saveOptions">The save options.</param>
        public void Save(EditableDocument inputDocument, string filePath, ISaveOptions saveOptions)
        {
            InternalSave(inputDocument, filePath, saveOptions);
            return;
        }

        /// <summary>
        /// Saves the specified document stream.
        /// </summary>
        /// <param name="outputDocument">The outputStream.</param>
        /// <param name="saveOptions">The save options.</param>
        public Stream Save(Stream outputDocument, WordProcessingSaveOptions saveOptions)
        {
            return InternalSave(outputDocument, -1, saveOptions);
        }

        /// <summary>
        /// Saves the specified document stream.
        /// </summary>
        /// <param name="outputDocument">The outputStream.</param>
        public Stream Save(Stream outputDocument)
        {
            return InternalSave(outputDocument, -1);
        }
        #endregion

        #region Dispose pattern

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            if (this.disposed)
            {
                // Repeated calls return here, so the Disposed event is raised at most once.
                return;
            }

            // Only streams opened from a path are closed here. Streams from the other constructors
            // are left open.
            if (this.inputFilepath != null && this.loadedDocumentStream != null)
            {
                this.loadedDocumentStream.Dispose();
                this.loadedDocumentStream = null;
            }

            this.exporterImagesStorage.Dispose();
            // The flag is set before the event is raised, so handlers see IsDisposed as true. If
            // disposing the stream or the storage throws, the flag stays false.
            this.disposed = true;

            // The handler is copied to a local first, so a handler that unsubscribes cannot clear
            // the field between the null check and the call.
            var eventHandler = this.Disposed;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the instance of this class has been disposed already.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return this.disposed;
            }
        }

        /// <summary>
        /// Occurs when this instance has been disposed. An implementation part of the common Dispose pattern.
        /// </summary>
        [field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public event EventHandler Disposed;
        #endregion
    }
}
