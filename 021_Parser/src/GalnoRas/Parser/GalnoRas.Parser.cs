using GalnoRas.Parser;
using GalnoRas.Parser.Containers;
using GalnoRas.Parser.Detectors.Encoding;
using GalnoRas.Parser.Detectors.MediaType;
using GalnoRas.Parser.Extractors;
using GalnoRas.Parser.Extractors.Metadata;
using GalnoRas.Parser.Extractors.Text;
using GalnoRas.Parser.Formatters;
using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser
{
    public class ExtractorFactory : IContainerFactory
    {

        public ExtractorFactory(DocumentFormatter documentFormatter, MediaTypeDetector mediaTypeDetector, EncodingDetector encodingDetector, INotificationReceiver notificationReceiver)
        {
            this.documentFormatter = documentFormatter;
            // A null detector is replaced with the default composite detector, so
            // MediaTypeDetector is never null. The other three dependencies may stay null.
            this.mediaTypeDetector = mediaTypeDetector ?? CompositeMediaTypeDetector.Default;
            this.encodingDetector = encodingDetector;
            this.notificationReceiver = notificationReceiver;
        }

        private readonly DocumentFormatter documentFormatter;
        public DocumentFormatter DocumentFormatter => documentFormatter;

        private readonly MediaTypeDetector mediaTypeDetector;
        public MediaTypeDetector MediaTypeDetector => mediaTypeDetector;

        private readonly EncodingDetector encodingDetector;
        public EncodingDetector EncodingDetector => encodingDetector;

        private readonly INotificationReceiver notificationReceiver;

        public TextExtractor CreateTextExtractor(string fileName)
        {
            return CreateTextExtractor(fileName, (LoadOptions)null);
        }

        public virtual TextExtractor CreateTextExtractor(string fileName, LoadOptions loadOptions)
        {
            try
            {
                // The options are cloned so that filling in a detected media type never changes
                // the object the caller passed. A null argument becomes fresh default options.
                var loadOptions2 = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                if (loadOptions2.MediaType == null)
                {
                    // Detection here goes by file name. The stream overload then skips its own
                    // detection, because MediaType is no longer null.
                    loadOptions2.MediaType = MediaTypeDetector.Detect(fileName);
                }
                // The stream opened here is handed to the stream overload and is disposed only
                // when no extractor is returned.
                return OpenAndCreate(fileName, stream => CreateTextExtractor(stream, loadOptions2));
            }
            catch (Exception e)
            {
                // The error is reported to the caller's receiver and the factory's receiver, then
                // rethrown unchanged.
                SendNotificationMessage(loadOptions?.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        public virtual TextExtractor CreateTextExtractor(Stream stream)
        {
            return CreateTextExtractor(stream, (LoadOptions)null);
        }

        public virtual TextExtractor CreateTextExtractor(Stream stream, LoadOptions loadOptions)
        {
            var loadOptions2 = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
            try
            {
                // Media type detection runs before the receivers are merged. The detector
                // therefore sees the clone with only the caller's receiver, not the factory's.
                InitializeOptions(stream, loadOptions2);
                // This reads the caller's original options, not the clone, so the receivers are
                // merged from what the caller passed. The result overwrites
                // loadOptions2.NotificationReceiver, which the clone may already hold.
                InitializeOptions(loadOptions, loadOptions2);
                string mediaType = loadOptions2.MediaType;
                // A null or empty media type counts as unsupported, so the support check is never
                // asked about it.
                var isSupported = !string.IsNullOrEmpty(mediaType) && IsTextSupported(mediaType);
                if (!isSupported)
                {
                    SendNotificationMessage(
                        loadOptions?.NotificationReceiver,
                        NotificationMessage.CreateWarningMessage(ch.ajc(1412572102)));
                }
                // For an unsupported type a warning is sent first and then null is returned rather
                // than an exception thrown. Callers must check for null.
                return isSupported ? TextExtractors.Create(mediaType, stream, loadOptions2) : null;
            }
            catch (Exception e)
            {
                SendNotificationMessage(loadOptions?.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        public TextExtractor CreateFormattedTextExtractor(string fileName)
        {
            return CreateFormattedTextExtractor(fileName, (LoadOptions)null);
        }

        public virtual TextExtractor CreateFormattedTextExtractor(string fileName, LoadOptions loadOptions)
        {
            try
            {
                var loadOptions2 = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                if (loadOptions2.MediaType == null)
                {
                    loadOptions2.MediaType = MediaTypeDetector.Detect(fileName);
                }
                return OpenAndCreate(fileName, stream => CreateFormattedTextExtractor(stream, loadOptions2));
            }
            catch (Exception e)
            {
                SendNotificationMessage(loadOptions?.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        public virtual TextExtractor CreateFormattedTextExtractor(Stream stream)
        {
            return CreateFormattedTextExtractor(stream, (LoadOptions)null);
        }

        public virtual TextExtractor CreateFormattedTextExtractor(Stream stream, LoadOptions loadOptions)
        {
            try
            {
                var loadOptions2 = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                InitializeOptions(stream, loadOptions2);
                InitializeOptions(loadOptions, loadOptions2);
                string mediaType = loadOptions2.MediaType;
                var isSupported = !string.IsNullOrEmpty(mediaType) && IsFormattedTextSupported(mediaType);
                if (!isSupported)
                {
                    SendNotificationMessage(
                            loadOptions?.NotificationReceiver,
                            NotificationMessage.CreateWarningMessage(ch.ajc(1412572102)));
                }
                var extractor = isSupported ? TextExtractors.CreateWithFormatter(mediaType, stream, loadOptions2) : null;
                // Only extractors that implement ITextExtractorWithFormatter receive the factory's
                // formatter. A null extractor fails the pattern test and is returned as is.
                if (extractor is ITextExtractorWithFormatter extractorWithFormatter)
                {
                    extractorWithFormatter.DocumentFormatter = DocumentFormatter;
                }
                return extractor;
            }
            catch (Exception e)
            {
                SendNotificationMessage(loadOptions?.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        public MetadataExtractor CreateMetadataExtractor(string fileName)
        {
            return CreateMetadataExtractor(fileName, (LoadOptions)null);
        }

        public virtual MetadataExtractor CreateMetadataExtractor(string fileName, LoadOptions loadOptions)
        {
            try
            {
                var loadOptions2 = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                if (loadOptions2.MediaType == null)
                {
                    loadOptions2.MediaType = MediaTypeDetector.Detect(fileName);
                }
                using (var stream = File.OpenRead(fileName))
                {
                    return CreateMetadataExtractor(stream, loadOptions2);
                }
            }
            catch (Exception e)
            {
                SendNotificationMessage(loadOptions?.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        public virtual MetadataExtractor CreateMetadataExtractor(Stream stream)
        {
            return CreateMetadataExtractor(stream, (LoadOptions)null);
        }

        public virtual MetadataExtractor CreateMetadataExtractor(Stream stream, LoadOptions loadOptions)
        {
            try
            {
                var loadOptions2 = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                // Unlike the text paths, no receiver merge happens here, so the clone keeps only
                // the caller's receiver.
                InitializeOptions(stream, loadOptions2);
                string mediaType = loadOptions2.MediaType;
                var isSupported = !string.IsNullOrEmpty(mediaType) && IsMetadataSupported(mediaType);
                if (!isSupported)
                {
                    SendNotificationMessage(
                            loadOptions?.NotificationReceiver,
                            NotificationMessage.CreateWarningMessage(ch.ajc(1412572102)));
                }
                // Only the media type is passed on; the stream and options are not given to the
                // metadata extractor.
                return isSupported ? MetadataExtractors.Create(mediaType) : null;
            }
            catch (Exception e)
            {
                SendNotificationMessage(loadOptions?.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        public Container CreateContainer(string fileName)
        {
            return CreateContainer(fileName, (LoadOptions)null);
        }

        public virtual Container CreateContainer(string fileName, LoadOptions loadOptions)
        {
            try
            {
                var loadOptions2 = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                if (loadOptions2.MediaType == null)
                {
                    loadOptions2.MediaType = MediaTypeDetector.Detect(fileName);
                }
                return OpenAndCreate(fileName, stream => CreateContainer(stream, loadOptions2));
            }
            catch (Exception e)
            {
                SendNotificationMessage(loadOptions?.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        public Container CreateContainer(Stream stream)
        {
            return CreateContainer(stream, (LoadOptions)null);
        }

        public virtual Container CreateContainer(Stream stream, LoadOptions loadOptions)
        {
            try
            {
                var loadOptions2 = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                InitializeOptions(stream, loadOptions2);
                // This repeats the merge done by InitializeOptions(LoadOptions, LoadOptions). When
                // the factory has no receiver, the clone keeps whatever the caller supplied.
                if (notificationReceiver != null)
                {
                    if (loadOptions?.NotificationReceiver != null)
                    {
                        // When both sides have receivers, messages go to both through one
                        // composite receiver.
                        loadOptions2.NotificationReceiver = new CompositeNotificationReceiver(loadOptions.NotificationReceiver, notificationReceiver);
                    }
                    if (loadOptions == null || loadOptions.NotificationReceiver == null)
                    {
                        loadOptions2.NotificationReceiver = notificationReceiver;
                    }
                }
                string mediaType = loadOptions2.MediaType;
                if (!string.IsNullOrEmpty(mediaType) && IsContainerSupported(mediaType))
                {
                    Container container = Containers.Container.Create(mediaType, stream, loadOptions2);
                    // The media type and encoding are copied from the resolved options after
                    // creation, so the container reports the values actually used.
                    container.MediaType = loadOptions2.MediaType;
                    container.Encoding = loadOptions2.Encoding;
                    return container;
                }
                SendNotificationMessage(
                        loadOptions?.NotificationReceiver,
                        NotificationMessage.CreateWarningMessage(ch.ajc(1412572102)));
                // Null, after a warning, means the media type is missing or cannot be opened as a
                // container.
                return null;
            }
            catch (Exception e)
            {
                SendNotificationMessage(loadOptions?.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        public DocumentInfo GetDocumentInfo(string fileName)
        {
            // The stream is owned and disposed here, unlike in the Create methods, which leave the
            // stream open for the returned object.
            using (Stream stream = File.OpenRead(fileName))
            {
                return GetDocumentInfo(stream);
            }
        }

        public DocumentInfo GetDocumentInfo(Stream stream)
        {
            try
            {
                // Detection here looks only at the stream content, with no file name and no load
                // options.
                string mediaType = MediaTypeDetector.Detect(stream);
                // The four flags are computed independently, so a format can support, for example,
                // metadata but not containers.
                return new DocumentInfo(IsTextSupported(mediaType), IsFormattedTextSupported(mediaType), IsMetadataSupported(mediaType), IsContainerSupported(mediaType));
            }
            catch (GalnoRasParserException)
            {
                // Only GalnoRasParserException is mapped to "nothing supported". Any other
                // exception propagates to the caller.
                return new DocumentInfo(false, false, false, false);
            }
        }

        protected virtual bool IsTextSupported(string mediaType)
        {
            return TextExtractors.IsSupported(mediaType);
        }

        protected virtual bool IsFormattedTextSupported(string mediaType)
        {
            return TextExtractors.IsSupportedWithFormatter(mediaType);
        }

        protected virtual bool IsMetadataSupported(string mediaType)
        {
            return MetadataExtractors.IsSupported(mediaType);
        }

        protected virtual bool IsContainerSupported(string mediaType)
        {
            return Containers.Container.IsSupported(mediaType);
        }

        protected void SendNotificationMessage(INotificationReceiver receiver, NotificationMessage message)
        {
            // The caller's receiver is notified before the factory's. A null message is dropped
            // for both.
            if (receiver != null && message != null)
            {
                receiver.ProcessMessage(message);
            }
            // The factory's receiver gets every message, even when the caller supplied no options.
            if (notificationReceiver != null && message != null)
            {
                notificationReceiver.ProcessMessage(message);
            }
        }

        private void InitializeOptions(LoadOptions initializedOptions, LoadOptions outputOptions)
        {
            if (notificationReceiver != null)
            {
                if (initializedOptions != null && initializedOptions.NotificationReceiver != null)
                {
                    // The caller's receiver comes first in the composite and the factory's second.
                    outputOptions.NotificationReceiver = new CompositeNotificationReceiver(initializedOptions.NotificationReceiver, notificationReceiver);
                }
                // Exactly one of these two branches runs when the factory has a receiver. Without
                // one, the output options are left untouched.
                if (initializedOptions == null || initializedOptions.NotificationReceiver == null)
                {
                    outputOptions.NotificationReceiver = notificationReceiver;
                }
            }
        }

        private void InitializeOptions(Stream stream, LoadOptions options)
        {
            // Detection runs only when no media type was supplied or set earlier, so an explicit
            // media type always wins over content detection.
            if (options.MediaType == null)
            {
                // The options are passed in so the detector can use settings the caller supplied.
                options.MediaType = MediaTypeDetector.Detect(stream, options);
            }
        }

        private static T OpenAndCreate<T>(string fileName, Func<Stream, T> create) where T : class
        {
            // The created object takes the stream; it is disposed here only when nothing is
            // created.
            var stream = File.OpenRead(fileName);
            T result = null;
            try
            {
                return result = create(stream);
            }
            finally
            {
                if (result == null)
                {
                    stream.Dispose();
                }
            }
        }
    }
}

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents a search handler that checks if a search token can be found in a document content.
    /// </summary>
    public sealed class ContainsSearchHandler : ISearchHandler
    {
        bool isCompleted;
        bool isFound;

        /// <summary>
        /// Initializes a new instance of the ContainsSearchHandler class.
        /// </summary>
        public ContainsSearchHandler()
        {
            isCompleted = false;
            // The flag starts false, so IsFound stays false when a search ends with no result.
            SetIsFound(false);
        }

        /// <summary>
        /// Gets a value indicating whether a search token has been found.
        /// </summary>
        public bool IsFound => isFound;

        private void SetIsFound(bool v)
        {
            isFound = v;
        }

        /// <summary>Notifies the search handler that a search has been completed.</summary>
        public void Complete()
        {
            // Complete may be called only once per handler. A second call throws.
            if (isCompleted)
            {
                throw new InvalidOperationException();
            }
            isCompleted = true;
        }

        /// <summary>
        /// Proccesses a search result.
        /// </summary>
        /// <param name="searchResult">A search result.</param>
        /// <returns>false if search is completed, otherwise true.</returns>
        public bool ProcessSearchResult(SearchResult searchResult)
        {
            // Once Complete has been called, no further results are accepted. Calling either
            // method afterwards throws.
            if (isCompleted)
            {
                throw new InvalidOperationException();
            }
            // One result is enough to answer "contains", so the search is stopped at the first
            // hit.
            SetIsFound(true);
            // Returning false tells the caller to stop delivering further results.
            return false;
        }
    }
}

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents document content that provides contains pages with text and/or graphics areas.
    /// </summary>
    public abstract class DocumentContent : IDisposable
    {
        /// <summary>
        /// Releases the resources used by the document content.
        /// </summary>
        public void Dispose()
        {
            // The managed path runs here. Subclasses release their resources in Dispose(bool).
            Dispose(true);
            // Finalization is suppressed because the resources were already released above.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the document page with the specified index.
        /// </summary>
        /// <param name="pageIndex">The index of the page to be extracted.</param>
        /// <returns>The document page with the specified index.</returns>
        public abstract DocumentPage GetPage(int pageIndex);

        /// <summary>
        /// Gets a collection of the text areas contained in a page with the specified index.
        /// </summary>
        /// <param name="pageIndex">The index of the page to be extracted.</param>
        /// <returns>A collection of the text areas contained in a page with the specified index.</returns>
        public virtual IList<TextArea> GetTextAreas(int pageIndex)
        {
            // A null options value means that all text areas on the page are returned.
            return GetTextAreas(pageIndex, null);
        }

        /// <summary>
        /// Gets a collection of the text areas contained in a page with the specified index.
        /// </summary>
        /// <param name="pageIndex">The index of the page to be extracted.</param>
        /// <param name="searchOptions">Text area search options or null if all text areas should be included.</param>
        /// <returns>A collection of the text areas contained in a page with the specified index.</returns>
        public abstract IList<TextArea> GetTextAreas(int pageIndex, TextAreaSearchOptions searchOptions);

        /// <summary>
        /// Gets a collection of the image areas contained in a page with the specified index.
        /// </summary>
        /// <param name="pageIndex">The index of the page to be extracted.</param>
        /// <returns>A collection of the image areas contained in a page with the specified index.</returns>
        public virtual IList<ImageArea> GetImageAreas(int pageIndex)
        {
            // A null options value means that all image areas on the page are returned.
            return GetImageAreas(pageIndex, null);
        }

        /// <summary>
        /// Gets a collection of the image areas contained in a page with the specified index.
        /// </summary>
        /// <param name="pageIndex">The index of the page to be extracted.</param>
        /// <param name="searchOptions">Image area search options or null if all image areas should be included.</param>
        /// <returns>A collection of the image areas contained in a page with the specified index.</returns>
        public abstract IList<ImageArea> GetImageAreas(int pageIndex, ImageAreaSearchOptions searchOptions);

        /// <summary>
        /// Gets the number of pages contained in the document.
        /// </summary>
        public int PageCount { get; protected set; }

        /// <summary>
        /// Releases the unmanaged resources used by the document content and optionally releases the managed resources.
        /// </summary>
        /// <param name="isDisposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool isDisposing)
        {
        }
    }
}
