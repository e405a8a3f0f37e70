namespace GalnoRas.Viewer
{
#if NETFRAMEWORK || NETSTANDARD
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using GalnoRas.Viewer.Caching;
    using GalnoRas.Viewer.Exceptions;
    using GalnoRas.Viewer.Fonts;
    using GalnoRas.Viewer.Logging;
    using GalnoRas.Viewer.Options;
    using GalnoRas.Viewer.Results;
    using FileInfo = GalnoRas.Viewer.Results.FileInfo;

    /// <summary>
    /// Viewer class
    /// </summary>
    /// <example>
    /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromFullPath.cs" />
    /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromFile.cs" />
    /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromFileWithOptions.cs" />
    /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromByteArray.cs" />
    /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromStream.cs" />
    /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromStreamWithOptions.cs" />
    /// </example>
    public partial class Viewer : IDisposable
    {
        #region Properties

        private static readonly IFontInfo[] EmptyFonts = new IFontInfo[0];

        private readonly ICache cache = NullCache.Instance;

        private readonly ILogger logger = NullLogger.Instance;

        private readonly Func<Stream> streamProvider;

        private readonly Func<LoadOptions> loadOptionsProvider = () => new LoadOptions();

        private readonly bool leaveStreamOpen;

        private readonly IViewExecutor viewExecutor;

        private readonly IViewProcessor viewProcessor;

        private Stream stream;

        private List<IDisposable> disposables;

        private LoadOptions loadOptions;

        private FileType fileType = FileType.Unknown;

        private FileType detectedFileType;

        private IViewerDocument document;

        private IFontInfo[] allFonts;

        /// <summary>
        /// Gets all fonts installed on the server.
        /// </summary>
        /// <returns>All fonts installed on the server.</returns>
        public IFontInfo[] GetAllFonts()
        {
            if (this.allFonts == null)
            {
                this.logger.Trace(StringTable.Lookup(678714951));

                var document = this.GetDocument(CancellationToken.None);

                if (document is WordDocumentViewer wordDocument)
                {
                    var wordsFonts = FontHelper.CollectWordFonts(wordDocument.Payload(), this.logger);
                    var substitutedFonts = FontHelper.GetSubstitutedFonts(wordDocument.Payload(), this.logger);

                    this.allFonts = new IFontInfo[wordsFonts.Count + substitutedFonts.Length];
                    wordsFonts.ToArray().CopyTo(this.allFonts, 0);
                    substitutedFonts.CopyTo(this.allFonts, wordsFonts.Count);
                }
                else if (document is SpreadsheetRenderer spreadsheetDocument)
                {
                    var spreadsheetFonts = SpreadsheetFontReader.ReadFonts(spreadsheetDocument.Payload(), this.logger);

                    this.allFonts = new IFontInfo[spreadsheetFonts.Length];
                    spreadsheetFonts.CopyTo(this.allFonts, 0);
                }
                else if (document is PresentationPageSource presentationDocument)
                {
                    var presentationFonts = PresentationFontExtractor.ExtractPresentationFonts(presentationDocument.Payload(), this.logger);

                    this.allFonts = new IFontInfo[presentationFonts.Count];
                    presentationFonts.ToArray().CopyTo(this.allFonts, 0);
                }
                else if (document is PdfViewHandler pdfDocument)
                {
                    var pdfFonts = PdfFontExtractor.ExtractFontInfos(pdfDocument.Payload());

                    this.allFonts = new IFontInfo[pdfFonts.Length];
                    pdfFonts.CopyTo(this.allFonts, 0);
                }
                else
                {
                    this.allFonts = EmptyFonts;
                }
            }

            var fonts = new IFontInfo[this.allFonts.Length];
            this.allFonts.CopyTo(fonts, 0);

            return fonts;
        }

        /// <summary>
        /// Searches in the document by key word or phrase.
        /// </summary>
        /// <param name="options">Options specifying what and how to search in the document.</param>
        public void Search(SearchHighlightOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            var document = this.GetDocument(CancellationToken.None);

            if (document == null)
            {
                throw new InvalidOperationException(StringTable.Lookup(678714756));
            }

            this.logger.Trace(string.Format(StringTable.Lookup(678714819), this.GetFileName(this.GetStream(), this.GetLoadOptions().FileType.FileFormat), document.GetType().Name));

            if (document is WordDocumentViewer wordDocument)
            {
                SearchHighlighter.HighlightMatches(wordDocument.Payload(), options);
                return;
            }

            if (document is SpreadsheetRenderer spreadsheetDocument)
            {
                WorksheetHighlighter.Highlight(spreadsheetDocument.Payload(), options);
                return;
            }

            if (document is PresentationPageSource presentationDocument)
            {
                SearchHighlighter2.Highlight(presentationDocument.Payload(), options);
                return;
            }

            if (document is PdfViewHandler pdfDocument)
            {
                PdfSearchHighlighter.HighlightSearchTerms(pdfDocument.Payload(), options);
                return;
            }

            this.logger.Warning(string.Format(StringTable.Lookup(678714734), document.GetType().Name));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="getFileStream">Function to get file stream.</param>
        public Viewer(Func<Stream> getFileStream)
        {
            if (getFileStream == null)
            {
                throw new ArgumentNullException(nameof(getFileStream));
            }

            this.streamProvider = getFileStream;
            this.viewProcessor = new LoadOptionsProvider(this.GetLoadOptions);
            this.viewExecutor = new PageExportJob(this.logger, this.viewProcessor, this.TraceCreatedStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="getFileStream">Function to get file stream.</param>
        /// <param name="getLoadOptions">Function to get load options</param>
        public Viewer(Func<Stream> getFileStream, Func<LoadOptions> getLoadOptions)
        {
            if (getFileStream == null)
            {
                throw new ArgumentNullException(nameof(getFileStream));
            }

            if (getLoadOptions == null)
            {
                throw new ArgumentNullException(nameof(getLoadOptions));
            }

            this.streamProvider = getFileStream;
            this.loadOptionsProvider = getLoadOptions;
            this.viewProcessor = new LoadOptionsProvider(this.GetLoadOptions);
            this.viewExecutor = new PageExportJob(this.logger, this.viewProcessor, this.TraceCreatedStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="getFileStream">Function to get file stream.</param>
        /// <param name="settings">Viewer settings.</param>
        /// <example>
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\UseCacheAndLogger.cs" />
        /// </example>
        public Viewer(Func<Stream> getFileStream, ViewerSettings settings)
        {
            if (getFileStream == null)
            {
                throw new ArgumentNullException(nameof(getFileStream));
            }

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            this.streamProvider = getFileStream;
            this.cache = settings.Cache;
            this.logger = settings.Logger;
            this.viewProcessor = new LoadOptionsProvider(this.GetLoadOptions);
            this.viewExecutor = new CachedPageRenderer(new PageExportJob(this.logger, this.viewProcessor, this.TraceCreatedStream), this.cache, this.logger);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="getFileStream">Function to get file stream.</param>
        /// <param name="getLoadOptions">Function to get load options</param>
        /// <param name="settings">Viewer settings.</param>
        /// <example>
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\UseCacheAndLogger.cs" />
        /// </example>
        public Viewer(Func<Stream> getFileStream, Func<LoadOptions> getLoadOptions, ViewerSettings settings)
        {
            if (getFileStream == null)
            {
                throw new ArgumentNullException(nameof(getFileStream));
            }

            if (getLoadOptions == null)
            {
                throw new ArgumentNullException(nameof(getLoadOptions));
            }

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            this.streamProvider = getFileStream;
            this.loadOptionsProvider = getLoadOptions;
            this.cache = settings.Cache;
            this.logger = settings.Logger;
            this.viewProcessor = new LoadOptionsProvider(this.GetLoadOptions);
            this.viewExecutor = new CachedPageRenderer(new PageExportJob(this.logger, this.viewProcessor, this.TraceCreatedStream), this.cache, this.logger);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="stream">File data stream. To load from files use <see cref="System.IO.FileStream"/>.</param>
        /// <example>
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromFile.cs" />
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromFullPath.cs" />
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromStream.cs" />
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromByteArray.cs" />
        /// </example>
        public Viewer(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            this.stream = stream;
            this.viewProcessor = new LoadOptionsProvider(this.GetLoadOptions);
            this.viewExecutor = new PageExportJob(this.logger, this.viewProcessor, this.TraceCreatedStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="stream">File data stream. To load from files use <see cref="System.IO.FileStream"/>.</param>
        /// <param name="leaveOpen">Leave the stream open after the viewer object is disposed.</param>
        public Viewer(Stream stream, bool leaveOpen) : this(stream)
        {
            this.leaveStreamOpen = leaveOpen;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="stream">File data stream. To load from files use <see cref="System.IO.FileStream"/>.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <example>
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromFileWithOptions.cs" />
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\LoadFromStreamWithOptions.cs" />
        /// </example>
        public Viewer(Stream stream, LoadOptions loadOptions)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException(nameof(loadOptions));
            }

            this.stream = stream;

            if (loadOptions.FileType == FileType.Unknown)
            {
                var fileType = this.GetStreamType();
                this.loadOptions = this.CreateLoadOptions(loadOptions, fileType);
            }
            else
            {
                this.loadOptions = loadOptions;
            }

            this.viewProcessor = new LoadOptionsProvider(this.GetLoadOptions);
            this.viewExecutor = new PageExportJob(this.logger, this.viewProcessor, this.TraceCreatedStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="stream">File data stream. To load from files use <see cref="System.IO.FileStream"/>.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="leaveOpen">Leave the stream open after the viewer object is disposed.</param>
        public Viewer(Stream stream, LoadOptions loadOptions, bool leaveOpen) : this(stream, loadOptions)
        {
            this.leaveStreamOpen = leaveOpen;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="stream">File data stream. To load from files use <see cref="System.IO.FileStream"/>.</param>
        /// <param name="settings">Viewer settings.</param>
        public Viewer(Stream stream, ViewerSettings settings)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            this.stream = stream;
            this.cache = settings.Cache;
            this.logger = settings.Logger;
            this.viewProcessor = new LoadOptionsProvider(this.GetLoadOptions);
            this.viewExecutor = new CachedPageRenderer(new PageExportJob(this.logger, this.viewProcessor, this.TraceCreatedStream), this.cache, this.logger);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="stream">File data stream. To load from files use <see cref="System.IO.FileStream"/>.</param>
        /// <param name="settings">Viewer settings.</param>
        /// <param name="leaveOpen">Leave the stream open after the viewer object is disposed.</param>
        public Viewer(Stream stream, ViewerSettings settings, bool leaveOpen) : this(stream, settings)
        {
            this.leaveStreamOpen = leaveOpen;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="stream">File data stream. To load from files use <see cref="System.IO.FileStream"/>.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="settings">Viewer settings.</param>
        public Viewer(Stream stream, LoadOptions loadOptions, ViewerSettings settings)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException(nameof(loadOptions));
            }

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            this.stream = stream;
            this.cache = settings.Cache;
            this.logger = settings.Logger;

            if (loadOptions.FileType == FileType.Unknown)
            {
                var fileType = this.GetStreamType();
                this.loadOptions = this.CreateLoadOptions(loadOptions, fileType);
            }
            else
            {
                this.loadOptions = loadOptions;
            }

            this.viewProcessor = new LoadOptionsProvider(this.GetLoadOptions);
            this.viewExecutor = new CachedPageRenderer(new PageExportJob(this.logger, this.viewProcessor, this.TraceCreatedStream), this.cache, this.logger);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        /// <param name="stream">File data stream. To load from files use <see cref="System.IO.FileStream"/>.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="settings">Viewer settings.</param>
        /// <param name="leaveOpen">Leave the stream open after the viewer object is disposed.</param>
        public Viewer(Stream stream, LoadOptions loadOptions, ViewerSettings settings, bool leaveOpen) : this(stream, loadOptions, settings)
        {
            this.leaveStreamOpen = leaveOpen;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Saves attachment to the destination stream
        /// </summary>
        /// <param name="attachment">Attachment to save.</param>
        /// <param name="destination">Destination stream.</param>
        public void SaveAttachment(Attachment attachment, Stream destination)
        {
            this.SaveAttachment(attachment, destination, CancellationToken.None);
        }

        /// <summary>
        /// Converts document in to one of the supported formats specified in the options class.
        /// </summary>
        /// <param name="options">Specifies output format for the resulting document.</param>
        /// <example>
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\ConvertToPdf.cs" />
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\ConvertToPng.cs" />
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\ConvertToJpg.cs" />
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\ConvertToHtml.cs" />
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\ConvertPdfToImageInParallel.cs" />
        /// </example>
        public void View(ViewOptions options)
        {
            try
            {
                this.TraceOutputType(options);

                if (options == null)
                {
                    throw new ArgumentNullException(nameof(options));
                }

                this.viewExecutor.Execute(this.GetDocument, options, CancellationToken.None);
            }
            catch (Exception exception)
            {
                this.logger.Error(StringTable.Lookup(678715233), exception);
                throw;
            }
        }

        /// <summary>
        /// Converts document in to one of the supported formats specified in the options class.
        /// </summary>
        /// <param name="options">Specifies output format for the resulting document.</param>
        /// <param name="cancellationToken">cancellation token</param>
        public void View(ViewOptions options, CancellationToken cancellationToken)
        {
            try
            {
                this.TraceOutputType(options);

                if (options == null)
                {
                    throw new ArgumentNullException(nameof(options));
                }

                this.viewExecutor.Execute(this.GetDocument, options, cancellationToken);
            }
            catch (Exception exception)
            {
                if (!(exception is OperationCanceledException))
                {
                    this.logger.Error(StringTable.Lookup(678715233), exception);
                }

                throw;
            }
        }

        /// <summary>
        /// Converts document in to one of the supported formats specified in the options class.
        /// </summary>
        /// <param name="options">Specifies output format for the resulting document.</param>
        /// <param name="pageNumbers">Page numbers to convert, starts from 1.</param>
        /// <example>
        /// <code language="cs" source="..\ViewerExamples\ViewerExamples\ExtractPage.cs" />
        /// </example>
        public void View(ViewOptions options, params int[] pageNumbers)
        {
            try
            {
                this.TraceOutputType(options);

                if (options == null)
                {
                    throw new ArgumentNullException(nameof(options));
                }

                if (pageNumbers == null)
                {
                    throw new ArgumentNullException(nameof(pageNumbers));
                }

                if (Enumerables.IsEmpty(pageNumbers))
                {
                    throw new ArgumentException(ErrorMessages.GetDescription(), nameof(pageNumbers));
                }

                this.viewExecutor.Execute(this.GetDocument, options, CancellationToken.None, pageNumbers);
            }
            catch (Exception exception)
            {
                this.logger.Error(StringTable.Lookup(678715233), exception);
                throw;
            }
        }

        /// <summary>
        /// Converts document in to one of the supported formats specified in the options class.
        /// </summary>
        /// <param name="options">Specifies output format for the resulting document.</param>
        /// <param name="cancellationToken">cancellation token</param>
        /// <param name="pageNumbers">Page numbers to convert, starts from 1.</param>
        public void View(ViewOptions options, CancellationToken cancellationToken, params int[] pageNumbers)
        {
            try
            {
                this.TraceOutputType(options);

                if (options == null)
                {
                    throw new ArgumentNullException(nameof(options));
                }

                if (pageNumbers == null)
                {
                    throw new ArgumentNullException(nameof(pageNumbers));
                }

                if (Enumerables.IsEmpty(pageNumbers))
                {
                    throw new ArgumentException(ErrorMessages.GetDescription(), nameof(pageNumbers));
                }

                this.viewExecutor.Execute(this.GetDocument, options, cancellationToken, pageNumbers);
            }
            catch (Exception exception)
            {
                if (!(exception is OperationCanceledException))
                {
                    this.logger.Error(StringTable.Lookup(678715233), exception);
                }

                throw;
            }
        }

        #endregion

        #region Private methods

        private Stream GetStream()
        {
            if (this.stream == null)
            {
                var providedStream = this.streamProvider();

                if (providedStream == null)
                {
                    throw new NullReferenceException(StringTable.Lookup(678715306));
                }

                this.stream = this.EnsureSeekable(providedStream);
            }

            return this.stream;
        }

        private Stream EnsureSeekable(Stream source)
        {
            if (ResourceLoader.ReadFlagThree() && !source.CanSeek)
            {
                var memoryStream = StreamExtensions.ToMemoryStream(source);
                StreamExtensions.CloseStream(source);
                return memoryStream;
            }

            return source;
        }

        private LoadOptions GetLoadOptions()
        {
            if (this.loadOptions == null)
            {
                this.loadOptions = this.loadOptionsProvider();
                this.fileType = this.loadOptions.FileType;

                if (this.loadOptions.FileType == FileType.Unknown)
                {
                    var streamType = this.GetStreamType();
                    this.loadOptions = this.CreateLoadOptions(this.loadOptions, streamType);
                }
            }
            else
            {
                this.fileType = this.loadOptions.FileType;

                if (this.loadOptions.FileType == FileType.AI)
                {
                    if (FileTypeDetector.TryValidateStructure(this.GetStream(), this.logger))
                    {
                        this.logger.Trace(string.Format(StringTable.Lookup(678715364), FileType.PDF));
                        this.loadOptions = this.CreateLoadOptions(this.loadOptions, FileType.PDF);
                    }
                }
                else if (this.loadOptions.FileType == FileType.XML && FileTypeDetector.TryValidateHeader(this.GetStream(), this.logger))
                {
                    this.logger.Trace(string.Format(StringTable.Lookup(678715364), FileType.Excel2003XML));
                    this.loadOptions = this.CreateLoadOptions(this.loadOptions, FileType.Excel2003XML);
                }
            }

            return this.loadOptions;
        }

        private LoadOptions CreateLoadOptions(LoadOptions source, FileType fileType)
        {
            return new LoadOptions
                       {
                               FileType = fileType,
                               Password = source.Password,
                               ResourceLoadingTimeout = source.ResourceLoadingTimeout,
                               SkipExternalResources = source.SkipExternalResources,
                               WhitelistedResources = source.WhitelistedResources,
                               Encoding = source.Encoding,
                               DetectEncoding = source.DetectEncoding,
                               TryRepair = source.TryRepair,
                               encodingSet = source.encodingSet
                       };
        }

        private FileType GetStreamType()
        {
            if (this.detectedFileType == null)
            {
                var fileTypes = PipelineFactory.CreateLogPipeline(this.logger).CreateDocument(this.GetStream, this.GetLoadOptions);
                this.detectedFileType = fileTypes.Secondary;
                this.fileType = fileTypes.Primary;

                if (this.detectedFileType == FileType.Unknown)
                {
                    throw new GalnoRasViewerException(StringTable.Lookup(678695643));
                }
            }

            return this.detectedFileType;
        }

        private IViewerDocument GetDocument(CancellationToken cancellationToken)
        {
            if (this.document == null)
            {
                var options = this.GetLoadOptions();
                this.document = this.CreateDocument(options, DefaultViewOptions.Create(), cancellationToken);
            }

            return this.document;
        }

        private IViewerDocument GetDocument(BaseViewOptions viewOptions, CancellationToken cancellationToken)
        {
            if (this.document == null)
            {
                var options = this.GetLoadOptions();
                this.document = this.CreateDocument(options, viewOptions, cancellationToken);
            }
            else
            {
                this.document.Load(viewOptions);
            }

            return this.document;
        }

        private IViewerDocument CreateDocument(LoadOptions options, BaseViewOptions viewOptions, CancellationToken cancellationToken)
        {
            var document = ViewHandlerFactory.Create(options.FileType, this.logger);
            var sourceStream = this.GetStream();
            var fileName = this.GetFileName(sourceStream, options.FileType.Extension);
            document.SetFileType(this.fileType);
            document.Load(fileName, sourceStream, options, viewOptions, cancellationToken);
            this.TraceWrittenBytes(sourceStream);
            return document;
        }

        private string GetFileName(Stream source, string defaultName)
        {
            var fileStream = source as FileStream;

            if (fileStream != null)
            {
                var fileName = Path.GetFileName(fileStream.Name);

                if (!string.IsNullOrEmpty(fileName))
                {
                    return fileName;
                }
            }

            return defaultName;
        }

        private void TraceOutputType(ViewOptions options)
        {
            if (options is PngViewOptions)
            {
                this.logger.Trace(StringTable.Lookup(678715036));
            }
            else if (options is JpgViewOptions)
            {
                this.logger.Trace(StringTable.Lookup(678715130));
            }
            else if (options is PdfViewOptions)
            {
                this.logger.Trace(StringTable.Lookup(678715079));
            }
            else if (options is HtmlViewOptions)
            {
                var resourceStreamFactory = ((HtmlViewOptions)options).GetResourceStreamFactory();

                if (resourceStreamFactory is DefaultStreamFactories)
                {
                    this.logger.Trace(StringTable.Lookup(678714925));
                }
                else
                {
                    this.logger.Trace(StringTable.Lookup(678714898));
                }
            }
        }

        private IList<Attachment> GetAttachments(CancellationToken cancellationToken)
        {
            var attachments = this.GetDocument(cancellationToken).GetAttachments(cancellationToken);
            this.TraceProcessedAttachments();
            return attachments;
        }

        private void WriteAttachment(string attachmentId, Stream destination, CancellationToken cancellationToken)
        {
            var result = this.GetDocument(cancellationToken).Load(attachmentId, destination, cancellationToken);

            if (result.IsPresent())
            {
                throw new GalnoRasViewerException(result.GetText());
            }

            this.TraceProcessedBytes(destination);
        }

        private FileInfo ReadFileInfo()
        {
            var fileInfo = FileHandlerRegistry.CreateHandler(this.GetLoadOptions().FileType)
                .GetInfo(this.GetFileStream, this.RegisterDisposable);
            this.TraceProcessedBytes();
            return fileInfo;
        }

        private ViewInfo GetViewInfo(ViewInfoOptions options, CancellationToken cancellationToken)
        {
            var document = this.GetDocument(options, cancellationToken);

            this.logger.Trace(StringTable.Lookup(678715180));
            var viewInfo = document.GetViewInfo(cancellationToken);
            if (options.ExtractText)
            {
                var pageNumbers = ArrayUtilities.CreateSequence(1, document.PageCount());
                var viewOptions = ViewOptionsCopier.CreateViewOptions(options);

                using (var pdfHandler = this.viewProcessor.Process(document, viewOptions, pageNumbers, this.logger, cancellationToken))
                {
                    var pageExtractor = new PdfPageExtractor(pdfHandler.GetActiveDocument(), ResourceLoader.ReadFlagOne());
                    var pages = pageExtractor.BuildPages(pdfHandler.PageCount());
                    viewInfo = ViewInfoConverter.ConvertWithPages(viewInfo, pages);
                }
            }

            this.TraceProcessedInstructions();
            return viewInfo;
        }

        private long bytesProcessed;

        private long GetAndResetBytesProcessed()
        {
            var bytesProcessed = this.bytesProcessed;
            this.bytesProcessed = 0;
            return bytesProcessed;
        }

        private void TraceWrittenBytes(Stream stream)
        {
            if (ResourceLoader.ReadFlagThree())
            {
                this.bytesProcessed = stream.Length;
            }
        }

        private void TraceCreatedStream(long length)
        {
            if (ResourceLoader.ReadFlagThree())
            {
                MeteringService.ConsumeBytes(this.GetAndResetBytesProcessed() + length);
            }
        }

        private void TraceProcessedInstructions()
        {
            if (ResourceLoader.ReadFlagThree())
            {
                MeteringService.ConsumeBytes(this.GetAndResetBytesProcessed());
            }
        }

        private void TraceProcessedBytes()
        {
            if (ResourceLoader.ReadFlagThree())
            {
                MeteringService.ConsumeBytes(this.GetAndResetBytesProcessed());
            }
        }

        private void TraceProcessedAttachments()
        {
            if (ResourceLoader.ReadFlagThree())
            {
                MeteringService.ConsumeBytes(this.GetAndResetBytesProcessed());
            }
        }

        private void TraceProcessedBytes(Stream stream)
        {
            if (ResourceLoader.ReadFlagThree())
            {
                MeteringService.ConsumeBytes(this.GetAndResetBytesProcessed() + stream.Length);
            }
        }

        private void AddDisposable(IDisposable disposable)
        {
            if (this.disposables == null)
            {
                this.disposables = new List<IDisposable>();
            }

            this.disposables.Add(disposable);
        }

        #endregion

        #region GC implementation

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <see cref="IDisposable"/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">Indicates the object is being disposed.</param>
        /// <see cref="IDisposable"/>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.logger.Trace(StringTable.Lookup(678698432));

                if (this.document != null)
                {
                    this.document.Dispose();
                    this.document = null;
                }

                if (!this.leaveStreamOpen && this.stream != null)
                {
                    this.stream.Dispose();
                    this.stream = null;
                }

                if (this.disposables != null)
                {
                    foreach (var disposable in this.disposables)
                    {
                        disposable.Dispose();
                    }

                    this.disposables.Clear();
                    this.disposables = null;
                }
            }
        }

        #endregion

        #region Delegating methods

        /// <summary>
        /// Gets view info for the options.
        /// </summary>
        public ViewInfo GetViewInfo(ViewInfoOptions options)
        {
            return this.GetViewInfo(options, CancellationToken.None);
        }

        /// <summary>
        /// Gets file info.
        /// </summary>
        public FileInfo GetFileInfo()
        {
            return this.GetFileInfo(CancellationToken.None);
        }

        private IList<Attachment> GetAllAttachments(CancellationToken cancellationToken)
        {
            return this.GetAttachments(cancellationToken);
        }

        private FileInfo GetFileInfo(CancellationToken cancellationToken)
        {
            return this.ReadFileInfo();
        }

        private Stream GetFileStream()
        {
            return this.GetStream();
        }

        private void RegisterDisposable(IDisposable disposable)
        {
            this.AddDisposable(disposable);
        }

        #endregion
    }
#endif
}
