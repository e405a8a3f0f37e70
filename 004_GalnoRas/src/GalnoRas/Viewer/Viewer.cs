using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

namespace GalnoRas.Viewer
{
    /// <summary>
    /// Provides method to pass file for viewing.
    /// </summary>
    [ComVisible(false)]
    public partial class Viewer : IDisposable
    {
        /// <summary>
        /// The null cache is used unless ViewerSettings supplies one. Only the settings
        /// constructors wrap PageConverter in CachedPageConverter.
        /// </summary>
        private readonly ICache cache = NullCache.Instance;
        private readonly ILogger logger = CacheDefaults.catw;
        private List<IDisposable> resourcesToDispose;

        private readonly Func<Stream> getFileStream;
        /// <summary>
        /// Used when no options delegate or options object is given.
        /// </summary>
        private readonly Func<LoadOptions> getLoadOptions = GetDefaultLoadOptions;
        private Stream fileStream;
        private readonly bool leaveOpen;
        private LoadOptions loadOptions;
        /// <summary>
        /// This is the type passed to the handler via SetFileType. It is separate from
        /// loadOptions.FileType, which selects the handler.
        /// </summary>
        private FileType fileType = FileType.Unknown;
        private FileType detectedFileType;

        private IDocumentViewer viewerHandler;

        private readonly IViewerTaskRunner taskRunner;
        private readonly ConverterBase6 preconverter;

        /// <summary>
        /// Pending byte count awaiting a flush to LicenseUsage. It is non-zero only under a trial
        /// license.
        /// </summary>
        private long bytesTransferred;

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified delegate which returns file stream.
        /// </summary>
        /// <param name="getFileStream">
        /// The method that is executed when the file stream needed.
        /// It returns <see  cref="Stream"/> containing file.
        /// </param>
        public Viewer(Func<Stream> getFileStream)
        {
            if (getFileStream == null)
                throw new ArgumentNullException(nameof(getFileStream));

            this.getFileStream = getFileStream;

            // Nothing is read here. The stream delegate is not called until the first request
            // needs the input.
            preconverter = new PdfPreconverter(LoadLoadOptions);
            taskRunner = new PageConverter(logger, preconverter, HandleTransferredBytes);
        } 
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified delegates which return file stream and <see cref="LoadOptions"/>.
        /// </summary>
        /// <param name="getFileStream">
        /// The method that is executed when the stream for input file needed.
        /// It returns <see  cref="Stream"/> containing file.
        /// </param>
        /// <param name="getLoadOptions">
        /// The method that is ececuted when <see cref="LoadOptions"/> needed.
        /// It returns <see cref="LoadOptions"/>.
        /// </param>
        public Viewer(Func<Stream> getFileStream, Func<LoadOptions> getLoadOptions)
        {
            if (getFileStream == null)
                throw new ArgumentNullException(nameof(getFileStream));

            if (getLoadOptions == null)
                throw new ArgumentNullException(nameof(getLoadOptions));

            this.getFileStream = getFileStream;
            this.getLoadOptions = getLoadOptions;

            preconverter = new PdfPreconverter(LoadLoadOptions);
            taskRunner = new PageConverter(logger, preconverter, HandleTransferredBytes);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified delegate which returns file stream and <see cref="ViewerSettings"/>.
        /// </summary>
        /// <param name="getFileStream">
        /// The method that is executed when the stream for input file needed.
        /// It returns <see  cref="Stream"/> containing file.
        /// </param>
        /// <param name="settings">
        /// The <see cref="ViewerSettings"/> object.
        /// </param>
        public Viewer(Func<Stream> getFileStream, ViewerSettings settings)
        {
            if (getFileStream == null)
                throw new ArgumentNullException(nameof(getFileStream));

            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            this.getFileStream = getFileStream;

            // cache and logger must be set before PageConverter is built, because it is given the
            // logger at construction.
            cache = settings.Cache;
            logger = settings.Logger;
            preconverter = new PdfPreconverter(LoadLoadOptions);
            taskRunner = new CachedPageConverter(new PageConverter(logger, preconverter, HandleTransferredBytes), cache, logger);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified delegates which return file stream and <see cref="LoadOptions"/>, and <see cref="ViewerSettings"/>.
        /// </summary>
        /// <param name="getFileStream">
        /// The method that is executed when the stream for input file needed.
        /// It returns <see  cref="Stream"/> containing file.
        /// </param>
        /// <param name="getLoadOptions">
        /// The method that is ececuted when <see cref="LoadOptions"/> needed.
        /// It returns <see cref="LoadOptions"/>.
        /// </param>
        /// <param name="settings">
        /// The <see cref="ViewerSettings"/> object.
        /// </param>
        public Viewer(Func<Stream> getFileStream, Func<LoadOptions> getLoadOptions, ViewerSettings settings)
        {
            if (getFileStream == null)
                throw new ArgumentNullException(nameof(getFileStream));

            if (getLoadOptions == null)
                throw new ArgumentNullException(nameof(getLoadOptions));
            
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            this.getFileStream = getFileStream;
            this.getLoadOptions = getLoadOptions;

            cache = settings.Cache;
            logger = settings.Logger;
            
            preconverter = new PdfPreconverter(LoadLoadOptions);
            taskRunner = new CachedPageConverter(new PageConverter(logger, preconverter, HandleTransferredBytes), cache, logger);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified stream.
        /// </summary>
        /// <param name="stream">
        /// The stream with content.
        /// </param>
        public Viewer(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            fileStream = stream;

            preconverter = new PdfPreconverter(LoadLoadOptions);
            taskRunner = new PageConverter(logger, preconverter, HandleTransferredBytes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified <paramref name="stream"/>,
        /// and determines whether to leave the given <paramref name="stream"/> open after viewer is disposed.
        /// </summary>
        /// <param name="stream">The stream with content.</param>
        /// <param name="leaveOpen">
        /// <easy-code />
        /// <b>true</b> to leave the stream open after the <seealso cref="Viewer"/> has been disposed; otherwise, <b>false</b>.
        /// </param>
        public Viewer(Stream stream, bool leaveOpen) : this(stream)
        {
            // The chained constructor runs first, so leaveOpen is set only after stream validation
            // succeeds.
            this.leaveOpen = leaveOpen;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified <paramref name="stream"/> and <paramref name="loadOptions"/>.
        /// </summary>
        /// <param name="stream">The stream with content.</param>
        /// <param name="loadOptions">The <see cref="LoadOptions"/>.</param>
        public Viewer(Stream stream, LoadOptions loadOptions)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            if (loadOptions == null)
                throw new ArgumentNullException(nameof(loadOptions));

            // The stream must be assigned before detection, because DetectFileType reads the input
            // through LoadFileStream and there is no stream delegate to fall back on.
            fileStream = stream;

            // An Unknown type is resolved here in the constructor, so a file whose type cannot be
            // detected fails at construction.
            if (loadOptions.FileType == FileType.Unknown)
            {
                var detectedFileType = DetectFileType();
                this.loadOptions = CreateLoadOptions(loadOptions, detectedFileType);
            }
            else
            {
                this.loadOptions = loadOptions;
            }

            preconverter = new PdfPreconverter(LoadLoadOptions);
            taskRunner = new PageConverter(logger, preconverter, HandleTransferredBytes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified <paramref name="stream"/> and <paramref name="loadOptions"/>,
        /// and determines whether to leave the given <paramref name="stream"/> open after viewer is disposed.
        /// </summary>
        /// <param name="stream">The stream with content.</param>
        /// <param name="loadOptions">The <see cref="LoadOptions"/>.</param>
        /// <param name="leaveOpen">
        /// <easy-code />
        /// <b>true</b> to leave the stream open after the <seealso cref="Viewer"/> has been disposed; otherwise, <b>false</b>.
        /// </param>
        public Viewer(Stream stream, LoadOptions loadOptions, bool leaveOpen) : this(stream, loadOptions)
        {
            this.leaveOpen = leaveOpen;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified stream and <see cref="ViewerSettings"/>.
        /// </summary>
        /// <param name="stream">
        /// The stream with content.
        /// </param>
        /// <param name="settings">
        /// The <see cref="ViewerSettings"/> object.
        /// </param>
        public Viewer(Stream stream, ViewerSettings settings)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            fileStream = stream;

            cache = settings.Cache;
            logger = settings.Logger;

            preconverter = new PdfPreconverter(LoadLoadOptions);
            taskRunner = new CachedPageConverter(new PageConverter(logger, preconverter, HandleTransferredBytes), cache, logger);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified stream and <see cref="ViewerSettings"/>,
        /// and determines whether to leave the given stream open after viewer is disposed.
        /// </summary>
        /// <param name="stream">The stream with content.</param>
        /// <param name="settings">The <see cref="ViewerSettings"/> object.</param>
        /// <param name="leaveOpen">
        /// <easy-code />
        /// <b>true</b> to leave the stream open after the <seealso
        /// cref="T:GalnoRas.Viewer.Viewer" /> has been disposed; otherwise, <b>false</b>.
        /// </param>
        public Viewer(Stream stream, ViewerSettings settings, bool leaveOpen) : this(stream, settings)
        {
            this.leaveOpen = leaveOpen;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified stream, <see cref="LoadOptions"/>, and <see cref="ViewerSettings"/>.
        /// </summary>
        /// <param name="stream">The stream with content.</param>
        /// <param name="loadOptions">The <see cref="LoadOptions"/>.</param>
        /// <param name="settings">The <see cref="ViewerSettings"/> object.</param>
        public Viewer(Stream stream, LoadOptions loadOptions, ViewerSettings settings)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            if (loadOptions == null)
                throw new ArgumentNullException(nameof(loadOptions));

            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            fileStream = stream;

            cache = settings.Cache;
            logger = settings.Logger;

            // Detection here uses the logger from settings, which is assigned just above.
            if (loadOptions.FileType == FileType.Unknown)
            {
                var detectedFileType = DetectFileType();
                this.loadOptions = CreateLoadOptions(loadOptions, detectedFileType);
            }
            else
            {
                this.loadOptions = loadOptions;
            }
            
            preconverter = new PdfPreconverter(LoadLoadOptions);
            taskRunner = new CachedPageConverter(new PageConverter(logger, preconverter, HandleTransferredBytes), cache, logger);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class for specified stream, <see cref="LoadOptions"/>, and <see cref="ViewerSettings"/>,
        /// and determines whether to leave the given stream open after viewer is disposed.
        /// </summary>
        /// <param name="stream">The stream with content.</param>
        /// <param name="loadOptions">The <see cref="LoadOptions"/>.</param>
        /// <param name="settings">The <see cref="ViewerSettings"/> object.</param>
        /// <param name="leaveOpen">
        /// <easy-code />
        /// <b>true</b> to leave the stream open after the <seealso
        /// cref="T:GalnoRas.Viewer.Viewer" /> has been disposed; otherwise, <b>false</b>.
        /// </param>
        public Viewer(Stream stream, LoadOptions loadOptions, ViewerSettings settings, bool leaveOpen) : this(stream, loadOptions, settings)
        {
            this.leaveOpen = leaveOpen;
        }

        /// <summary>
        /// The stream delegate is called at most once. Its result is kept for the viewer's
        /// lifetime.
        /// </summary>
        private Stream LoadFileStream()
        {
            if (fileStream == null)
            {
                var stream = getFileStream();
                // A delegate that returns null is reported as an error instead of being retried on
                // the next request.
                if (stream == null)
                    throw new NullReferenceException("Method associated with delegate that returns file stream returned null.");

                fileStream = EnsureInputSeekable(stream);
            }

            return fileStream;
        }

        /// <summary>
        /// Only under a trial license is a non-seekable input copied into memory, and the original
        /// stream is closed at once. The copy becomes the viewer's own stream and is disposed with
        /// the viewer unless leaveOpen is set. Trial-only byte counting reads Stream.Length, which
        /// non-seekable streams commonly do not support.
        /// </summary>
        private Stream EnsureInputSeekable(Stream inputStream)
        {
            // Check if stream is seekable and make it seekable if possible.
            if (LicenseLoader2.HasTrialLicense() && !inputStream.CanSeek)
            {
                var memoryStream = StreamHelpers2.CopyToMemory(inputStream);
                StreamHelpers2.CloseAndDispose(inputStream);
                return memoryStream;
            }

            return inputStream;
        }

        /// <summary>
        /// Resolves load options lazily, so the caller's options delegate is not called until a
        /// conversion, info or attachment request needs it.
        /// </summary>
        private LoadOptions LoadLoadOptions()
        {
            if (loadOptions == null)
            {
                // loadOptions is assigned before detection runs. If the detector calls back into
                // this method, it takes the else branch instead of calling the options delegate a
                // second time.
                loadOptions = getLoadOptions();
                fileType = loadOptions.FileType;

                if (loadOptions.FileType == FileType.Unknown)
                {
                    var detectedFileType = DetectFileType();
                    loadOptions = CreateLoadOptions(loadOptions, detectedFileType);
                }
            }
            else
            {
                fileType = loadOptions.FileType;

                // AI and XML declarations are probed on every call. Once replaced, the new options
                // carry PDF or Excel2003XML, so later calls skip the probe.
                if (loadOptions.FileType == FileType.AI)
                {
                    if (FileTypeDetector3.IsPdf(LoadFileStream(), logger))
                    {
                        logger.Trace($"File type detected as: {FileType.PDF}.");
                        loadOptions = CreateLoadOptions(loadOptions, FileType.PDF);
                    }
                }
                else if (loadOptions.FileType == FileType.XML)
                {
                    if (FileTypeDetector3.IsExcel2003Xml(LoadFileStream(), logger))
                    {
                        logger.Trace($"File type detected as: {FileType.Excel2003XML}.");
                        loadOptions = CreateLoadOptions(loadOptions, FileType.Excel2003XML);
                    }
                }
            }

            return loadOptions;
        }

        /// <summary>
        /// Only the listed properties carry over to the new options. A property added to
        /// LoadOptions must also be copied here, or it is lost whenever the file type is detected.
        /// </summary>
        private LoadOptions CreateLoadOptions(LoadOptions originalLoadOptions, FileType detectedFileType)
        {
            var loadOptions = new LoadOptions
            {
                FileType = detectedFileType,
                Password = originalLoadOptions.Password,
                ResourceLoadingTimeout = originalLoadOptions.ResourceLoadingTimeout,
                SkipExternalResources = originalLoadOptions.SkipExternalResources,
                WhitelistedResources = originalLoadOptions.WhitelistedResources,
                Encoding = originalLoadOptions.Encoding,
                DetectEncoding = originalLoadOptions.DetectEncoding,
                TryRepair = originalLoadOptions.TryRepair
            };
            return loadOptions;
        }

        /// <summary>
        /// Detection runs at most once per viewer, and the result is reused by later calls.
        /// </summary>
        private FileType DetectFileType()
        {
            if (detectedFileType == null)
            {
                // The stream and options are passed as delegates, so the detector opens the input
                // only if it needs it.
                var result = LoggerFactory.CreateLogger(logger).Detect(LoadFileStream, LoadLoadOptions);
                detectedFileType = result.bpqq;
                fileType = result.bpqp;

                if (detectedFileType == FileType.Unknown)
                    throw new GalnoRasViewerException("Failed to detect file type.");
            }

            return detectedFileType;
        }

        /// <summary>
        /// The handler is created once and reused. Default view options apply only on the first
        /// creation.
        /// </summary>
        private IDocumentViewer CreateViewerHandler(CancellationToken cancellationToken)
        {
            if (viewerHandler == null)
            {
                var loadOptions = LoadLoadOptions();
                viewerHandler = CreateViewerHandler(loadOptions, DefaultViewOptions.Create(), cancellationToken);
            }
            return viewerHandler;
        }
        
        /// <summary>
        /// An existing handler is not reloaded. It only receives the new view options through
        /// ViewDocument.
        /// </summary>
        private IDocumentViewer CreateViewerHandler(BaseViewOptions options, CancellationToken cancellationToken)
        {
            if (viewerHandler == null)
            {
                var loadOptions = LoadLoadOptions();
                viewerHandler = CreateViewerHandler(loadOptions, options, cancellationToken);
            }
            else
            {
                viewerHandler.ViewDocument(options);
            }
            return viewerHandler;
        }

        /// <summary>
        /// SetFileType must precede LoadDocument, so the handler knows the declared type while it
        /// loads. Byte counting runs after the load, once the stream has been read.
        /// </summary>
        private IDocumentViewer CreateViewerHandler(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
        {
            var viewerHandler = ViewerHandlerRegistry.GetHandler(loadOptions.FileType, logger);
            var inputStream = LoadFileStream();
            var name = GetFileName(inputStream, loadOptions.FileType.Extension);
            viewerHandler.SetFileType(fileType);
            viewerHandler.LoadDocument(name, inputStream, loadOptions, viewOptions, cancellationToken);
            // This records the stream length as pending bytes, replacing any earlier value. They
            // reach LicenseUsage at the next flush, so a reused handler is counted only once.
            HandleTransferredBytes(inputStream);
            return viewerHandler;
        }

        /// <summary>
        /// A FileStream supplies its real file name. Any other stream falls back to the extension
        /// string as the name.
        /// </summary>
        private string GetFileName(Stream stream, string defaultName)
        {
            if (stream is FileStream fileStream)
            {
                var fileName = Path.GetFileName(fileStream.Name);
                if (!string.IsNullOrEmpty(fileName))
                    return fileName;
            }

            return defaultName;
        }

        private ViewInfo GetViewInfo(ViewInfoOptions options, CancellationToken cancellationToken)
        {
            var viewerHandler = CreateViewerHandler(options, cancellationToken);

            logger.Trace("Getting document view info.");
            var viewInfo = viewerHandler.GetViewInfo(cancellationToken);

            if (options.ExtractText)
            {
                var pageNumbers = ArrayHelpers2.CreateRange(1, viewerHandler.PageCount());
                var viewOptions = OptionsCopier.bwvy(options);
                using (var pdfHandler = preconverter.Preconvert(viewerHandler, viewOptions, pageNumbers, logger, cancellationToken))
                {
                    var textExtractor = new PdfPageTextExtractor(pdfHandler.GetDocument8(), LicenseLoader2.HasBaseLicense());
                    var pages = textExtractor.BuildPages(pdfHandler.PageCount());
                    viewInfo = ViewInfoExtensions.WithPages(viewInfo, pages);
                }
            }
            // This flushes the bytes counted while loading the document into the license usage.
            HandleTransferredBytes();
            return viewInfo;
        }

        private IList<Attachment> GetAttachments(CancellationToken cancellationToken)
        {
            var attachments = CreateViewerHandler(cancellationToken).GetAttachments(cancellationToken);
            HandleTransferredBytesFromAttachments();
            return attachments;
        }

        /// <summary>
        /// Saves <paramref name="attachment"/> using specified destination stream.
        /// </summary>
        /// <param name="attachment">The attachment.</param>
        /// <param name="destination">The destination stream.</param>
        /// <exception cref="GalnoRasViewerException"></exception>
        public void SaveAttachment(Attachment attachment, Stream destination)
        {
            SaveAttachment(attachment, destination, CancellationToken.None);
        }

        /// <summary>
        /// A non-empty result holds an error message, and it is raised as an exception.
        /// </summary>
        private void SaveAttachment(string attachmentId, Stream destination, CancellationToken cancellationToken)
        {
            var result = CreateViewerHandler(cancellationToken).LoadStream(attachmentId, destination, cancellationToken);
            if (result.HasValue())
                throw new GalnoRasViewerException(result.GetText());
            // Length covers everything in the destination, not only what this call wrote. Example:
            // 100 bytes already present plus a 400-byte attachment records 500 bytes.
            HandleTransferredBytesWithLength(destination);
        }

        /// <summary>
        /// Opens and sets the document for rendering to the specified <paramref name="options"/>.
        /// </summary>
        /// <param name="options">The rendering options.</param>
        public void View(ViewOptions options)
        {
            try
            {
                // The null check sits inside the try, so argument errors are logged too.
                if (options == null)
                    throw new ArgumentNullException(nameof(options));

                RenderSettingsEvaluator(options);
                taskRunner.ConvertDocument(CreateViewerHandler, options, CancellationToken.None);
            }
            catch (Exception ex)
            {
                logger.Error("Error occurred while view", ex);
                throw;
            }
        }

        /// <summary>
        /// Opens and sets the document for rendering to the specified <paramref name="options"/>.
        /// </summary>
        /// <param name="options">The rendering options.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public void View(ViewOptions options, CancellationToken cancellationToken)
        {
            try
            {
                if (options == null)
                    throw new ArgumentNullException(nameof(options));

                RenderSettingsEvaluator(options);
                taskRunner.ConvertDocument(CreateViewerHandler, options, cancellationToken);
            }
            catch (Exception ex)
            {
                // Cancellation is rethrown without being logged as an error.
                if (ex is OperationCanceledException)
                    throw;

                logger.Error("Error occurred while view", ex);
                throw;
            }
        }

        /// <summary>
        /// Opens and sets the document for rendering to the specified <paramref name="options"/> and with sepecified <paramref name="pageNumbers"/>.
        /// </summary>
        /// <param name="options">The rendering options.</param>
        /// <param name="pageNumbers">The page numbers to render.</param>
        public void View(ViewOptions options, params int[] pageNumbers)
        {
            try
            {
                if (options == null)
                    throw new ArgumentNullException(nameof(options));

                // The trace runs before pageNumbers is validated, so it appears even when the call
                // then fails on the page array.
                RenderSettingsEvaluator(options);

                if (pageNumbers == null)
                    throw new ArgumentNullException(nameof(pageNumbers));

                // An empty page array is rejected rather than treated as all pages.
                if (SequenceExtensions.None(pageNumbers))
                    throw new ArgumentException(ErrorMessages.NonEmptyPageArrayExpected(), nameof(pageNumbers));

                taskRunner.ConvertPages(CreateViewerHandler, options, CancellationToken.None, pageNumbers);
            }
            catch (Exception ex)
            {
                logger.Error("Error occurred while view", ex);
                throw;
            }
        }

        /// <summary>
        /// Opens and sets the document for rendering to the specified <paramref name="options"/> and with sepecified <paramref name="pageNumbers"/>.
        /// </summary>
        /// <param name="options">The rendering options.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="pageNumbers">The page numbers to render.</param>
        public void View(ViewOptions options, CancellationToken cancellationToken, params int[] pageNumbers)
        {
            try
            {

                if (options == null)
                    throw new ArgumentNullException(nameof(options));

                RenderSettingsEvaluator(options);
                if (pageNumbers == null)
                    throw new ArgumentNullException(nameof(pageNumbers));

                if (SequenceExtensions.None(pageNumbers))
                    throw new ArgumentException(ErrorMessages.NonEmptyPageArrayExpected(), nameof(pageNumbers));

                taskRunner.ConvertPages(CreateViewerHandler, options, cancellationToken, pageNumbers);
            }
            catch (Exception ex)
            {
                if (ex is OperationCanceledException)
                    throw;

                logger.Error("Error occurred while view", ex);
                throw;
            }
        }
        
        /// <summary>
        /// This method only writes trace output. Option types not listed here pass through
        /// silently.
        /// </summary>
        private void RenderSettingsEvaluator(ViewOptions options)
        {
            switch (options)
            {
                case PngViewOptions _:
                    logger.Trace("Rendering into PNG.");
                    return;
                case JpgViewOptions _: 
                    logger.Trace("Rendering into JPEG.");
                    return;
                case PdfViewOptions _:
                    logger.Trace("Rendering into PDF.");
                    return;

                case HtmlViewOptions _:
                    // The resource stream factory decides the mode: EmptyResourceStreamFactory
                    // means resources are embedded in the HTML.
                    if (((HtmlViewOptions) options).GetResourceStreamFactory() is EmptyResourceStreamFactory)
                        logger.Trace("Rendering into HTML with embedded resources.");
                    else
                        logger.Trace("Rendering into HTML with external resources.");
                    break;
            }
        }

        private Results.FileInfo GetFileInfo()
        {
            // Resources opened while reading file info are registered and disposed with the
            // viewer. Resolving the load options here may trigger file type detection.
            var fileInfo = FileInfoFactory2.ceni(LoadLoadOptions().FileType).__nb5098149b4b5f74e72240836(GetFileStream, RegisterResource);
            HandleTransferredBytesFromResources();
            return fileInfo;
        }

        /// <summary>
        /// Read-and-reset, so each pending byte count is recorded exactly once. Example: 5,000
        /// pending returns 5,000 and leaves 0.
        /// </summary>
        private long GetTransferredBytes()
        {
          var transferred = bytesTransferred;
          bytesTransferred = 0;
          return transferred;
        }

        /// <summary>
        /// Only under a trial license; otherwise bytesTransferred stays 0.
        /// </summary>
        private void HandleTransferredBytes(Stream stream)
        {
            if (LicenseLoader2.HasTrialLicense())
            {
                bytesTransferred = stream.Length;
            }
        }

        /// <summary>
        /// This is the callback handed to PageConverter. It adds the pending bytes to the given
        /// value. Example: 1,000 pending plus 250 records 1,250, and pending drops to 0.
        /// </summary>
        private void HandleTransferredBytes(long value)
        {
            if (LicenseLoader2.HasTrialLicense())
            {
                LicenseUsage.RecordBytes(GetTransferredBytes() + value);
            }
        }

        private void HandleTransferredBytes()
        {
            if (LicenseLoader2.HasTrialLicense())
            {
                LicenseUsage.RecordBytes(GetTransferredBytes());
            }
        }

        private void HandleTransferredBytesFromResources()
        {
            if (LicenseLoader2.HasTrialLicense())
            {
                LicenseUsage.RecordBytes(GetTransferredBytes());
            }
        }

        private void HandleTransferredBytesFromAttachments()
        {
            if (LicenseLoader2.HasTrialLicense())
            {
                LicenseUsage.RecordBytes(GetTransferredBytes());
            }
        }

        private void HandleTransferredBytesWithLength(Stream stream)
        {
            if (LicenseLoader2.HasTrialLicense())
            {
                LicenseUsage.RecordBytes(GetTransferredBytes() + stream.Length);
            }
        }
        
        /// <summary>
        /// The list is created on first registration, so a viewer that registers nothing never
        /// allocates it.
        /// </summary>
        private void HandleResource(IDisposable disposable)
        {
            if (resourcesToDispose == null)
                resourcesToDispose = new List<IDisposable>();

            resourcesToDispose.Add(disposable);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="Viewer"/> is reclaimed by garbage collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <easy-code />
        /// <b>true</b> to release both managed and unmanaged resources;
        /// <b>false</b> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The handler is disposed before the stream it was loaded from, then registered
            // resources follow. Fields are nulled, so a second Dispose only writes the trace.
            if (disposing)
            {
                logger.Trace("Releasing resources.");

                if (viewerHandler != null)
                {
                    viewerHandler.Dispose();
                    viewerHandler = null;
                }

                // Streams obtained from the delegate always have leaveOpen false, so the viewer
                // owns and disposes them.
                if (!leaveOpen && fileStream != null)
                {
                    fileStream.Dispose();
                    fileStream = null;
                }
                
                if (resourcesToDispose != null)
                {
                    foreach (var disposable in resourcesToDispose)
                    {
                        disposable.Dispose();
                    }
                    resourcesToDispose.Clear();
                    resourcesToDispose = null;
                }
            }
        }

        private IList<Attachment> LoadAttachments(CancellationToken cancellationToken)
        {
            return GetAttachments(cancellationToken);
        }

        private Results.FileInfo LoadFileInfo(CancellationToken cancellationToken)
        {
            return GetFileInfo();
        }

        private Stream GetFileStream()
        {
            return LoadFileStream();
        }

        private void RegisterResource(IDisposable disposable)
        {
            HandleResource(disposable);
        }
    }
}
