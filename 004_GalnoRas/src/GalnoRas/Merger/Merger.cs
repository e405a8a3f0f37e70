using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalnoRas.Merger.Domain;
using GalnoRas.Merger.Domain.Options;
using GalnoRas.Merger.Domain.Builders;
using GalnoRas.Merger.Exceptions;
using GalnoRas.Merger.Logging;

namespace GalnoRas.Merger
{
    /// <summary>
    /// Represents instance of a document.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class Merger : IDisposable, IMerger
    {
        /// <summary>
        /// Joins are queued in documents or images and merged lazily. With this flag true,
        /// JoinDocument does not merge on each call; instead each operation that reads or changes
        /// the document first calls JoinPending. CreatePageBuilder and ApplyPageBuilder do not call
        /// it, so they work on the queue itself.
        /// </summary>
        private static readonly bool loadOriginalDocument = true;
        /// <summary>
        /// These locks are static, so every Merger instance shares them. Each one guards only a
        /// single read or write of its field, never a sequence of calls.
        /// </summary>
        private static readonly object fileLock = new object();
        private static readonly object loadOptionsLock = new object();
        private static readonly object settingsLock = new object();
        private static readonly object metadataLock = new object();
        /// <summary>
        /// Init replaces this with the loaded copy of the input. After Dispose it is null.
        /// </summary>
        private Stream fileStream = new MemoryStream();
        private IDictionary<ValueKey, object> metadata;
        private ILoadOptions loadOptions;
        private MergerSettings settings;
        /// <summary>
        /// These are pending inputs for JoinPending. When a list is non-empty, element 0 is the
        /// document that was current when the first Join after the last merge ran, so it leads the
        /// merged result.
        /// </summary>
        private readonly List<SourceItem> documents = new List<SourceItem>();
        private readonly List<ConversionContext3> images = new List<ConversionContext3>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document stream.
        /// </summary>
        /// <param name="document">The document stream.</param>
        public Merger(Stream document)
        {
            // Stream.Null is compared by reference. An empty but ordinary stream passes this check
            // and is left to type detection in Init.
            if (document == null || document == Stream.Null)
            {
                throw new ArgumentNullException("document");
            }

            this.Init(document, null, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document stream and loadOptions.
        /// </summary>
        /// <param name="document">The document stream.</param>
        /// <param name="loadOptions">The load options for document.</param>
        public Merger(Stream document, ILoadOptions loadOptions)
        {
            if (document == null || document == Stream.Null)
            {
                throw new ArgumentNullException("document");
            }
            
            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            this.Init(document, loadOptions, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document stream and settings.
        /// </summary>
        /// <param name="document">The document stream.</param>
        /// <param name="settings">The document settings.</param>
        public Merger(Stream document, MergerSettings settings)
        {
            if (document == null || document == Stream.Null)
            {
                throw new ArgumentNullException("document");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.Init(document, null, settings);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document stream, loadOptions and settings.
        /// </summary>
        /// <param name="document">The document stream.</param>
        /// <param name="loadOptions">The load options for document.</param>
        /// <param name="settings">The document settings.</param>
        public Merger(Stream document, ILoadOptions loadOptions, MergerSettings settings)
        {
            if (document == null || document == Stream.Null)
            {
                throw new ArgumentNullException("document");
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.Init(document, loadOptions, settings);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document stream.
        /// </summary>
        /// <param name="getFileStream">Get filestream for document.</param>
        public Merger(Domain.Common.Func<Stream> getFileStream)
        {
            // The delegate is called up to three times in this check and once more for Init, so it
            // must return a usable stream on every call. Only the stream from the last call is
            // loaded.
            if (getFileStream == null || getFileStream() == null || getFileStream() == Stream.Null)
            {
                throw new ArgumentNullException("getFileStream");
            }

            this.Init(getFileStream(), null, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document stream and loadOptions.
        /// </summary>
        /// <param name="getFileStream">Get filestream for document.</param>
        /// <param name="loadOptions">The load options for document.</param>
        public Merger(Domain.Common.Func<Stream> getFileStream, ILoadOptions loadOptions)
        {
            if (getFileStream == null || getFileStream() == null || getFileStream() == Stream.Null)
            {
                throw new ArgumentNullException("getFileStream");
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            this.Init(getFileStream(), loadOptions, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document stream and settings.
        /// </summary>
        /// <param name="getFileStream">Get filestream for document.</param>
        /// <param name="settings">The document settings.</param>
        public Merger(Domain.Common.Func<Stream> getFileStream, MergerSettings settings)
        {
            if (getFileStream == null || getFileStream() == null || getFileStream() == Stream.Null)
            {
                throw new ArgumentNullException("getFileStream");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.Init(getFileStream(), null, settings);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document stream, loadOptions and settings.
        /// </summary>
        /// <param name="getFileStream">Get filestream for document.</param>
        /// <param name="loadOptions">The load options for document.</param>
        /// <param name="settings">The document settings.</param>
        public Merger(Domain.Common.Func<Stream> getFileStream, ILoadOptions loadOptions, MergerSettings settings)
        {
            if (getFileStream == null || getFileStream() == null || getFileStream() == Stream.Null)
            {
                throw new ArgumentNullException("getFileStream");
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.Init(getFileStream(), loadOptions, settings);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document file path.
        /// </summary>
        /// <param name="filePath">The document file path.</param>
        public Merger(string filePath)
        {
            // A whitespace-only path passes this check and goes on to PathHelper.ResolveFilePath.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            this.Init(filePath, null, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document file path and loadOptions.
        /// </summary>
        /// <param name="filePath">The document file path.</param>
        /// <param name="loadOptions">The load options for document.</param>
        public Merger(string filePath, ILoadOptions loadOptions)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }
            
            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            this.Init(filePath, loadOptions, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document file path and settings.
        /// </summary>
        /// <param name="filePath">The document file path.</param>
        /// <param name="settings">The document settings.</param>
        public Merger(string filePath, MergerSettings settings)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.Init(filePath, null, settings);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class with specified document file path, loadOptions and settings.
        /// </summary>
        /// <param name="filePath">The document file path.</param>
        /// <param name="loadOptions">The load options for document.</param>
        /// <param name="settings">The document settings.</param>
        public Merger(string filePath, ILoadOptions loadOptions, MergerSettings settings)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.Init(filePath, loadOptions, settings);
        }

        #region Internal Properties

        // Gets the file stream.
        internal Stream GetDocumentStream()
        {
            lock (fileLock)
            {
                return fileStream;
            }
        }

        // Sets the file stream.
        private void SetDocumentStream(Stream value)
        {
            lock (fileLock)
            {
                fileStream = value;
            }
        }

        // Gets the load options.
        internal ILoadOptions GetLoadOptions()
        {
            lock (loadOptionsLock)
            {
                return loadOptions;
            }
        }

        // Gets settings.
        internal MergerSettings GetSettings()
        {
            lock (settingsLock)
            {
                return settings;
            }
        }

        // Gets logger.
        internal ILogger GetLogger()
        {
            return GetSettings().Logger;
        }

        // Gets the settings cache.
        internal IKeyValueStore GetMergerState()
        {
            return GetSettings().GetCache();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Releases all resources used by this <see cref="Merger"/> object.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose finds the stream null and only logs. Any later operation then works
            // on a null document stream.
            GetLogger().Trace("Releasing resources");
            if (GetDocumentStream() != null)
            {
                GetDocumentStream().Dispose();
                SetDocumentStream(null);
            }
        }

        #endregion

        #region Private Methods

        // Inits the document.
        private void Init(Stream stream, ILoadOptions loadOptions, MergerSettings settings)
        {
            FileType loadType = FileType.Unknown;
            // Settings are applied before the try so that the logger in the catch and finally
            // blocks exists even when loading fails.
            this.SetSettings(settings);

            this.GetLogger().Trace("Merger Init: started.");
            
            try
            {
                // This resets metadata to hold only the Document fallback entry that GetValue
                // relies on.
                this.InitMetadata();

                loadType = FileType.Unknown;

                if (loadOptions != null)
                {
                    if (loadOptions.Type != FileType.Unknown)
                    {
                        // When the caller names a type, the stored type comes from the file
                        // extension for a FileStream, otherwise from loadOptions.Extension. Plain
                        // streams need Extension set for any conversion to happen.
                        FileType encryptedType = this.GetTypeFromFileName(stream);
                        if (encryptedType == FileType.Unknown)
                        {
                            encryptedType = FileType.FromExtension(loadOptions.Extension);
                        }

                        FileType decryptType = loadOptions.Type;
                        // A conversion runs only when the stored type is known and differs from
                        // the requested one. The password in loadOptions is the one used to read
                        // the stored format.
                        if (encryptedType != FileType.Unknown && encryptedType != decryptType)
                        {
                            loadType = decryptType;
                            Stream decryptedStream = StreamFormatConverter.Convert(StreamHelper2.CopyStream(stream), encryptedType, decryptType, loadOptions.Password);
                            this.fileStream = StreamHelper2.CopyStream(decryptedStream);
                        }
                    }
                }

                // This path is reached when no conversion ran: no options, an Unknown type, or a
                // stored type that matches or cannot be told. DetectFileType throws rather than
                // return Unknown.
                if (loadType == FileType.Unknown)
                {
                    loadType = this.DetectFileType(stream, loadOptions);
                    this.fileStream = StreamHelper2.CopyStream(stream);
                }

                // When the caller named a type, SetLoadOptions keeps the caller's options as
                // given. The detected type then only confirms that the content is recognised.
                this.SetLoadOptions(loadOptions, loadType);
            }
            catch (Exception exc)
            {
                // Every failure leaves through GalnoRasMergerException.GetException and is logged
                // once here.
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("Merger Init: completed.");
            }
        }

        // Inits the document.
        private void Init(string filePath, ILoadOptions loadOptions, MergerSettings settings)
        {
            filePath = PathHelper.ResolveFilePath(filePath);
            // Opening through File.OpenRead makes the input a FileStream, so GetTypeFromFileName
            // can read the extension. The file may be closed afterwards because Init keeps only
            // the CopyStream result.
            using (Stream fileStream = File.OpenRead(filePath))
            {
                this.Init(fileStream, loadOptions, settings);
            }
        }

        // Inits metadata
        private void InitMetadata()
        {
            this.metadata = new Dictionary<ValueKey, object>();
            // GetValue returns this entry for any key never set, so such lookups yield null.
            this.metadata.Add(ValueKey.Document, null);
        }

        // Checks settings,
        // if not exists - sets default.
        private void SetSettings(MergerSettings value)
        {
            if (value == null)
            {
                this.settings = new MergerSettings();
            }
            else
            {
                this.settings = value;
            }
        }

        // Checks loadOptions,
        // if not exists - sets default,
        // else sets user defined loadOptions.
        private void SetLoadOptions(ILoadOptions value, FileType type)
        {
            // No options means the detected type is used. Options with an Unknown type are rebuilt
            // around the detected type, keeping the password and encoding. Options with an
            // explicit type are kept unchanged.
            if (value == null)
            {
                this.loadOptions = new LoadOptions(type);
            }
            else
            {
                if (value.Type == FileType.Unknown)
                {
                    this.loadOptions = new LoadOptions(type, value.Password, value.Encoding);
                }
                else
                {
                    this.loadOptions = value;
                }
            }
        }

        // Sets document to metadata.
        private void SetDocument(StreamContext value)
        {
            // Each operation's result becomes the current document. The offset is overwritten on
            // every call, so only the latest result's value is kept.
            this.SetDocumentStream(value.GetStream());
            if (!this.metadata.ContainsKey(ValueKey.DocumentText))
            {
                this.metadata.Add(ValueKey.DocumentText, value.GetOffset());
            }
            else
            {
                this.metadata[ValueKey.DocumentText] = value.GetOffset();
            }

            // Operations read the current stream from where it stands, so rewinding here lets the
            // next one start at the beginning.
            StreamHelper2.Rewind(this.GetDocumentStream());
        }

        // Sets image document to metadata.
        private void SetImageDocument(ConversionContext3 value)
        {
            this.SetDocumentStream(value.GetInputStream());
            if (!this.metadata.ContainsKey(ValueKey.DocumentImage))
            {
                // This holds the combined password string built in JoinPending, overwritten on
                // each image merge.
                this.metadata.Add(ValueKey.DocumentImage, value.GetPassword());
            }
            else
            {
                this.metadata[ValueKey.DocumentImage] = value.GetPassword();
            }

            StreamHelper2.Rewind(this.GetDocumentStream());
        }

        // Detects the file type,
        // if it stays unknown - stops working.
        private FileType DetectFileType(Stream stream, ILoadOptions options)
        {
            IFileTypeDetector detector = PipelineFactory.CreateDefaultPipeline();
            FileType result = detector.Detect(stream, options);
            if (result == FileType.Unknown)
            {
                throw new GalnoRasMergerException("Failed to detect file type.");
            }

            return result;
        }

        // Gets type from the file name,
        // if unknown - takes the type from the join options.
        private FileType GetJoinFileType(Stream stream, IJoinOptions options)
        {
            // The type comes from the extension only for a FileStream. Otherwise options.Type is
            // used, and null options give Unknown.
            FileType encryptedType = this.GetTypeFromFileName(stream);
            if (encryptedType == FileType.Unknown)
            {
                if (options != null)
                {
                    encryptedType = options.Type;
                }
            }

            return encryptedType;
        }

        // Gets type from the extension when the stream is a file stream.
        private FileType GetTypeFromFileName(Stream fileName)
        {
            FileStream fs;
            FileType type = FileType.Unknown;

            // Any stream that is not a FileStream yields Unknown here.
            if ((fs = fileName as FileStream) != null)
            {
                type = FileType.FromExtension(Path.GetExtension(fs.Name));
            }

            return type;
        }

        // Merges the pending joined documents and images
        // into the current document.
        private void JoinPending()
        {
            ConversionContext3 joinedDocument;
            List<ConversionContext3> docs;

            // Queued images take precedence. While images are queued, any queued documents are
            // left for a later call.
            if (this.images != null && this.images.Count > 0)
            {
                try
                {
                    List<List<ConversionContext3>> galnoRas = new List<List<ConversionContext3>>();
                    docs = new List<ConversionContext3>();
                    galnoRas.Add(docs);
                    bool multipage = false;
                    for (int i = 0; i < this.images.Count; i++)
                    {
                        // The first image, which is the seeded current document, takes the options
                        // of the first joined image, so it never starts a group of its own.
                        if (i == 1)
                        {
                            this.images[i - 1].SetOptions(this.images[i].GetOptions());
                        }

                        // A change of options against the previous image toggles multipage, and
                        // only the change that switches it on opens a new group. Example with
                        // options A, A, B, B, A: images 0 and 1 form group 1. Image 2 opens group
                        // 2. Image 4 switches multipage off but stays in group 2, so the groups
                        // are [0,1] and [2,3,4].
                        if (i > 1 && this.images[i - 1].GetOptions() != this.images[i].GetOptions())
                        {
                            if (!multipage)
                            {
                                docs = new List<ConversionContext3>();
                                galnoRas.Add(docs);
                            }
                            multipage = !multipage;
                        }

                        docs.Add(this.images[i]);
                        // SetHeight gets the 1-based overall position, SetFlags the 1-based
                        // position within the group, and SetWidth the 1-based group number. For
                        // image 4 above these are 5, 3 and 2.
                        this.images[i].SetHeight(i + 1);
                        this.images[i].SetFlags(docs.Count);
                        this.images[i].SetWidth(galnoRas.Count);
                    }

                    docs = new List<ConversionContext3>();
                    foreach (List<ConversionContext3> group in galnoRas)
                    {
                        // A group of several images is joined with the format of its first image
                        // and the options of its second. The result keeps the first image's
                        // options. A single image passes through unchanged.
                        if (group.Count > 1)
                        {
                            GroupIndex encoding = group[0].GetOptions();
                            joinedDocument = new ImageHandler().JoinImages(group, new ImageJoinOptions(group[0].GetFormat(), group[1].GetOptions()));
                            joinedDocument.SetOptions(encoding);
                            docs.Add(joinedDocument);
                        }
                        else
                        {
                            docs.Add(group[0]);
                        }
                    }

                    // Neither docs nor any group is ever empty, because each new group gets an
                    // image straight away and images is non-empty here. So group[0] and docs[0]
                    // always exist.
                    if (docs.Count > 1)
                    {
                        joinedDocument = new ImageHandler().JoinImages(docs, new ImageJoinOptions(docs[0].GetFormat(), docs[1].GetOptions()));
                    }
                    else
                    {
                        joinedDocument = docs[0];
                    }

                    // Passwords are joined in queue order with "; ". Example: "a", "b" and "c"
                    // give "a; b; c", and a null password adds an empty part.
                    joinedDocument.SetPassword(this.images.Select(x => x.GetPassword()).Aggregate((a, b) => a + "; " + b));

                    this.SetImageDocument(joinedDocument);
                }
                finally
                {
                    // Clearing in finally means a failed merge drops the queued images. The next
                    // operation then sees only the current document.
                    this.images.Clear();
                }
            }
            else if (this.documents != null && this.documents.Count > 0)
            {
                try
                {
                    // Documents are merged in queue order, so the seeded current document comes
                    // first.
                    var combinedDocument = new DocumentJoiner().MergeDocuments(this.documents);
                    this.SetDocument(combinedDocument);
                }
                finally
                {
                    this.documents.Clear();
                }
            }
        }

        // Joins document and image documents.
        private void JoinDocument(Stream document, IJoinOptions joinOptions)
        {
            FileType type = default(FileType);
            ConversionContext3 imageDoc = null;
            SourceItem doc = null;

            this.GetLogger().Trace("Join: started.");
            try
            {
                // Options are checked against the current document's type. Text accepts no caller
                // options, so only overloads that pass null can join it.
                if (FileType.IsText(GetLoadOptions().Type))
                {
                    if (joinOptions != null)
                    {
                        throw new GalnoRasMergerException(string.Format(SharedInstanceHolder.GetInstance().UnsupportedJoinOptions, this.GetLoadOptions().Type.Extension));
                    }

                    joinOptions = new JoinOptions();
                }
                else if (FileType.IsImage(GetLoadOptions().Type))
                {
                    if (GetLoadOptions().Type == FileType.TIF || GetLoadOptions().Type == FileType.TIFF)
                    {
                        // TIFF accepts any option kind and defaults to page joining.
                        if (joinOptions == null)
                        {
                            joinOptions = new PageJoinOptions();
                        }
                    }
                    else if (!(joinOptions is IImageJoinOptions))
                    {
                        throw new GalnoRasMergerException(string.Format(SharedInstanceHolder.GetInstance().InputTypeUnsupportJoinOptions, this.GetLoadOptions().Type.Extension));
                    }
                }
                else if (FileType.IsAudio(GetLoadOptions().Type))
                {
                    // Audio accepts only plain JoinOptions. Image and page options are rejected.
                    if (joinOptions is IImageJoinOptions)
                    {
                        throw new GalnoRasMergerException(string.Format(SharedInstanceHolder.GetInstance().UnsupportImageJoinOptions, this.GetLoadOptions().Type.Extension));
                    }
                    else if (joinOptions is IPageJoinOptions)
                    {
                        throw new GalnoRasMergerException(string.Format(SharedInstanceHolder.GetInstance().UnsupportPageJoinOptions, this.GetLoadOptions().Type.Extension));
                    }

                    if (joinOptions == null)
                    {
                        joinOptions = new JoinOptions();
                    }
                }
                else if (FileType.IsArchive(GetLoadOptions().Type))
                {
                    if (joinOptions is IImageJoinOptions)
                    {
                        throw new GalnoRasMergerException(string.Format(SharedInstanceHolder.GetInstance().UnsupportImageJoinOptions, this.GetLoadOptions().Type.Extension));
                    }
                    else if (joinOptions == null)
                    {
                        joinOptions = new JoinOptions();
                    }
                }
                else
                {
                    if (joinOptions is IImageJoinOptions)
                    {
                        throw new GalnoRasMergerException(string.Format(SharedInstanceHolder.GetInstance().UnsupportImageJoinOptions, this.GetLoadOptions().Type.Extension));
                    }
                    else if (joinOptions == null)
                    {
                        joinOptions = new PageJoinOptions();
                    }
                }

                // Read before anything is queued: Length requires a seekable stream, so a
                // non-seekable one fails here and nothing is merged.
                long documentLength = document.Length;

                // joinOptions is never null from here on, because every branch above either sets a
                // default or throws. So decrypted depends only on the type being known and
                // differing from the current one.
                FileType detectType = this.GetJoinFileType(document, joinOptions);
                type = detectType;
                Stream stream = StreamHelper2.CopyStream(document);

                bool decrypted;
                if ((decrypted = joinOptions != null) == true)
                {
                    decrypted &= type != FileType.Unknown;
                    decrypted &= this.GetLoadOptions().Type != type;
                }

                // A joined file of another type is converted to the current type, except archives.
                // ConvertWithJoinOptions may replace joinOptions through ref.
                if (decrypted && !FileType.IsArchive(type))
                {
                    type = FileType.DetectType(type);
                    stream = StreamFormatConverter.ConvertWithJoinOptions(stream, type, this.GetLoadOptions().Type, ref joinOptions);
                }

                // The queue chosen here, and its seeding, follow the options returned by the
                // conversion.
                if (joinOptions is IImageJoinOptions)
                {
                    // The first Join after a merge seeds the queue with a copy of the current
                    // document. Later Joins only append.
                    if (this.images.Count == 0)
                    {
                        imageDoc = MergeFactory.CreateImageJoinInput(StreamHelper2.CopyStream(this.GetDocumentStream()), this.GetLoadOptions(), joinOptions as IImageJoinOptions);
                        this.images.Add(imageDoc);
                    }

                    var image = MergeFactory.CreateImageJoinInput(stream, this.GetLoadOptions(), joinOptions as IImageJoinOptions);
                    this.images.Add(image);
                }
                else
                {
                    if (this.documents.Count == 0)
                    {
                        doc = MergeFactory.CreateLoadInput(StreamHelper2.CopyStream(this.GetDocumentStream()), this.GetLoadOptions());
                        this.documents.Add(doc);
                    }

                    SourceItem item;
                    if (decrypted && FileType.IsArchive(type))
                    {
                        // An archive of another type keeps its own format and is given the current
                        // document's password.
                        item = new SourceItem(stream, FileTypeMapping.ToTargetFormat(type), this.GetLoadOptions().Password);
                    }
                    else
                    {
                        item = MergeFactory.CreateJoinInput(stream, this.GetLoadOptions(), joinOptions);
                    }

                    this.documents.Add(item);
                }
                
                // when the original document is not loaded lazily, join the documents instantly.
                if (!loadOriginalDocument)
                {
                    this.JoinPending();
                }

                // Bytes are reported only after the input has been queued.
                Metered.ReportBytesUsage(documentLength);
            }
            catch (Exception ex)
            {
                var e = GalnoRasMergerException.GetException(ex);
                this.GetLogger().Error(e.Message, e);
                throw e;
            }
            finally
            {
                this.GetLogger().Trace("Join: completed.");
            }
        }

        // Joins document and image documents.
        private void JoinFile(string filePath, IJoinOptions options)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            // Opening through File.OpenRead lets the file extension decide the join type. The file
            // is closed once JoinDocument has queued its CopyStream result.
            using (Stream fileStream = File.OpenRead(filePath))
            {
                this.JoinDocument(fileStream, options);
            }
        }
        #endregion

        // Gets the document metadata.
        internal object GetValue(ValueKey type)
        {
            lock (metadataLock)
            {
                // A key never set falls back to the Document entry, which InitMetadata sets to
                // null.
                if (this.metadata.ContainsKey(type))
                {
                    return this.metadata[type];
                }

                return this.metadata[ValueKey.Document];
            }
        }
    }
}
