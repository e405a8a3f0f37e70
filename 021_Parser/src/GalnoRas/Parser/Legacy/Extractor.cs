using System.IO;

using GalnoRas.Parser.Legacy.Detectors.Encoding;
using GalnoRas.Parser.Legacy.Detectors.MediaType;
using GalnoRas.Parser.Legacy.Extractors.Metadata;
using GalnoRas.Parser.Legacy.Extractors.Text;
using GalnoRas.Parser.Legacy.Formatters;

namespace GalnoRas.Parser.Legacy
{
#pragma warning disable 0618
    /// <summary>
    /// Represents a class that allows to extract metadata, plain text and formatted text from documents and are documents with password protection.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public partial class Extractor
    {
        private readonly MediaTypeDetector mediaTypeDetector;
        private readonly EncodingDetector encodingDetector;
        /// <summary>
        /// Instance-wide receiver that gets every message in addition to the one in the per-call
        /// load options. It may be null.
        /// </summary>
        private readonly INotificationReceiver notificationReceiver;
        private readonly ExtractorFactory factory;

        /// <summary>
        /// Extractor class constructor.
        /// </summary>
        /// <param name="mediaTypeDetector">Media type detector to use and detects files format by extension and / or file signature.</param>
        /// <param name="encodingDetector">Encoding detector to use and detects text document encoding by text parts. It is need for text files. If it is DOCX or ODT files it is not necessary.</param>
        /// <param name="notificationReceiver">Notification receiver</param>
        /// <param name="documentFormatter">Advanced text formatter.</param>
        public Extractor(MediaTypeDetector mediaTypeDetector, EncodingDetector encodingDetector, INotificationReceiver notificationReceiver, DocumentFormatter documentFormatter)
        {
            // A null detector argument falls back to the shared composite default, so the
            // MediaTypeDetector property is never null and the file and stream overloads can call
            // Detect without a check.
            this.mediaTypeDetector = mediaTypeDetector ?? Detectors.MediaType.CompositeMediaTypeDetector.Default;
            // May stay null; the parameter documentation says it matters for plain text files and
            // not for formats like DOCX or ODT.
            this.encodingDetector = encodingDetector;
            this.notificationReceiver = notificationReceiver;

            this.factory = new ExtractorFactory(documentFormatter, mediaTypeDetector, encodingDetector);
        }

        /// <summary>
        /// Extractor class default object.
        /// Does not use informational messages handler, document formatter and detectors.
        /// Extractors with recursion are not created.
        /// </summary>
        public static readonly Extractor Default = new Extractor();

        /// <summary>
        /// Retrieves media type detector.
        /// </summary>
        public MediaTypeDetector MediaTypeDetector => this.mediaTypeDetector;

        /// <summary>
        /// Retrieves text encoding detector.
        /// </summary>
        public EncodingDetector EncodingDetector => this.encodingDetector;

        /// <summary>
        /// Extracts metadata from document file.
        /// </summary>
        /// <param name="fileName">Document file with path.</param>
        /// <returns>Metadata collection.</returns>
        public MetadataCollection ExtractMetadata(string fileName)
        {
            return ExtractMetadata(fileName, null);
        }

        /// <summary>
        /// Extracts metadata from document file.
        /// </summary>
        /// <param name="fileName">Document file with path.</param>
        /// <param name="loadOptions">Document load options.</param>
        /// <returns>Metadata collection.</returns>
        public MetadataCollection ExtractMetadata(string fileName, LoadOptions loadOptions)
        {
            try
            {
                // The caller's options are cloned so that filling in MediaType here never changes
                // the object the caller passed in and may reuse.
                LoadOptions loadOptionsAux = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                // Detection by file name runs only when no media type was given. If it yields a
                // value, the stream overload below sees MediaType set and skips stream-based
                // detection; if it yields null, the stream overload tries again from the content.
                if (loadOptionsAux.MediaType == null) loadOptionsAux.MediaType = MediaTypeDetector.Detect(fileName);
                // The file stream is opened only after detection and is disposed when the stream
                // overload returns or throws, so the extractor must finish all reading inside that
                // call.
                using (Stream fileStream = File.OpenRead(fileName))
                {
                    return ExtractMetadata(fileStream, loadOptionsAux);
                }
            }
            catch (System.Exception e)
            {
                // The per-call receiver comes from the caller's original options, not the clone,
                // so a null loadOptions means only the instance-wide receiver is told. The
                // exception is rethrown unchanged after notifying.
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        /// <summary>
        /// Extracts metadata from document stream.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <returns>Metadata collection.</returns>
        public MetadataCollection ExtractMetadata(Stream stream)
        {
            return ExtractMetadata(stream, null);
        }

        /// <summary>
        /// Extracts metadata from document stream.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">Document load options.</param>
        /// <returns>Metadata collection.</returns>
        public MetadataCollection ExtractMetadata(Stream stream, LoadOptions loadOptions)
        {
            // Declared outside the try so it stays in scope for the extraction steps that follow
            // the option-building block.
            LoadOptions loadOptionsAux = null;
            try
            {
                // Clones the options and, if MediaType is still null, detects the format from the
                // stream content.
                loadOptionsAux = AuxOfStreamOptions(stream, loadOptions);
            }
            catch (System.Exception e)
            {
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }

            // A null or empty media type never reaches the factory. Note that an empty string is
            // not null, so it also skips detection and lands here.
            MetadataExtractor metadataExtractor = string.IsNullOrEmpty(loadOptionsAux.MediaType) ? null : factory.CreateMetadataExtractor(stream, loadOptionsAux);

            // No usable extractor is not an error: receivers get a warning and the caller gets
            // null rather than an exception.
            if (metadataExtractor == null)
            {
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateWarningMessage(NotificationMessageDescription.IneffectiveRecursion));
                return null;
            }
            return metadataExtractor.ExtractMetadata(stream, loadOptionsAux);
        }

        /// <summary>
        /// Extracts text from document file.
        /// </summary>
        /// <param name="fileName">Document file with path.</param>
        /// <returns>Text without formatting.</returns>
        public string ExtractText(string fileName)
        {
            return ExtractText(fileName, null);
        }

        /// <summary>
        /// Extracts text from document file.
        /// </summary>
        /// <param name="fileName">Document file with path.</param>
        /// <param name="loadOptions">Document load options.</param>
        /// <returns>Text without formatting.</returns>
        public string ExtractText(string fileName, LoadOptions loadOptions)
        {
            try
            {
                // Same cloning and name-based detection as the metadata file overload; the stream
                // overload fills in MediaType only if it is still null.
                LoadOptions loadOptionsAux = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                if (loadOptionsAux.MediaType == null) loadOptionsAux.MediaType = MediaTypeDetector.Detect(fileName);
                using (Stream fileStream = File.OpenRead(fileName))
                {
                    return ExtractText(fileStream, loadOptionsAux);
                }
            }
            catch (System.Exception e)
            {
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        /// <summary>
        /// Extracts text from document stream.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <returns>Text without formatting.</returns>
        public string ExtractText(Stream stream)
        {
            return ExtractText(stream, null);
        }

        /// <summary>
        /// Extracts text from document stream.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">Document load options.</param>
        /// <returns>Text without formatting.</returns>
        public string ExtractText(Stream stream, LoadOptions loadOptions)
        {
            LoadOptions loadOptionsAux = null;
            try
            {
                loadOptionsAux = AuxOfStreamOptions(stream, loadOptions);
            }
            catch (System.Exception e)
            {
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }

            // Unlike the metadata path, the media type goes to the factory even when it is null or
            // empty, and a null extractor simply yields a null result.
            TextExtractor extractor = factory.CreateTextExtractor(stream, loadOptionsAux);

            try
            {
                // The text is fully built before the finally block disposes the extractor, so the
                // returned string does not depend on the extractor staying alive.
                return extractor == null ? null : extractor.ExtractAll();
            }
            catch (System.Exception e)
            {
                // Failures during extraction are reported the same way as option failures, then
                // rethrown.
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the extractor is released even when
                // ExtractAll throws.
                if (extractor != null) extractor.Dispose();
            }
        }

        /// <summary>
        /// Extracts formatted text from document file.
        /// </summary>
        /// <param name="fileName">Document file with path.</param>
        /// <returns>Text with formatting.</returns>
        public string ExtractFormattedText(string fileName)
        {
            return ExtractFormattedText(fileName, null);
        }

        /// <summary>
        /// Extracts formatted text from document file.
        /// </summary>
        /// <param name="fileName">Document file with path.</param>
        /// <param name="loadOptions">Document load options.</param>
        /// <returns>Text with formatting.</returns>
        public string ExtractFormattedText(string fileName, LoadOptions loadOptions)
        {
            try
            {
                // Same cloning and name-based detection as the plain-text file overload.
                LoadOptions loadOptionsAux = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
                if (loadOptionsAux.MediaType == null) loadOptionsAux.MediaType = MediaTypeDetector.Detect(fileName);
                using (Stream fileStream = File.OpenRead(fileName))
                {
                    return ExtractFormattedText(fileStream, loadOptionsAux);
                }
            }
            catch (System.Exception e)
            {
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
        }

        /// <summary>
        /// Extracts formatted text from document stream.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <returns>Text with formatting.</returns>
        public string ExtractFormattedText(Stream stream)
        {
            return ExtractFormattedText(stream, null);
        }

        /// <summary>
        /// Extracts formatted text from document stream.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">Document load options.</param>
        /// <returns>Text with formatting.</returns>
        public string ExtractFormattedText(Stream stream, LoadOptions loadOptions)
        {
            LoadOptions loadOptionsAux = null;
            try
            {
                loadOptionsAux = AuxOfStreamOptions(stream, loadOptions);
            }
            catch (System.Exception e)
            {
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }

            // Mirrors the plain-text path; only the factory method differs, and the formatter
            // given to the constructor decides the output markup.
            TextExtractor extractor = factory.CreateFormattedTextExtractor(stream, loadOptionsAux);

            try
            {
                return extractor == null ? null : extractor.ExtractAll();
            }
            catch (System.Exception e)
            {
                SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
                throw;
            }
            finally
            {
                // Released whether ExtractAll returns or throws.
                if (extractor != null) extractor.Dispose();
            }
        }

        /// <summary>
        /// Use to send notification.
        /// </summary>
        /// <param name="receiver">Receiver.</param>
        /// <param name="message">Message.</param>
        protected void SendNotificationMessage(INotificationReceiver receiver, NotificationMessage message)
        {
            // The per-call receiver is told first, then the instance-wide one. Both get the same
            // message object, and a null message is dropped silently for both.
            if (receiver != null && message != null) receiver.ProcessMessage(message);
            // The instance-wide receiver is told even when a per-call receiver was also given, so
            // with both present each message is delivered twice in total, once to each.
            if (notificationReceiver != null && message != null) notificationReceiver.ProcessMessage(message);
        }

        /// <summary>
        /// Shared by all three stream overloads. It never touches the caller's options object and
        /// returns a new instance every time. Exceptions from detection propagate to the caller's
        /// try block.
        /// </summary>
        private LoadOptions AuxOfStreamOptions(Stream stream, LoadOptions options)
        {
            LoadOptions loadOptionsAux = options == null ? new LoadOptions() : options.Clone();
            if (loadOptionsAux.MediaType == null)
                loadOptionsAux.MediaType = MediaTypeDetector.Detect(stream, loadOptionsAux);
            return loadOptionsAux;
        }
    }
#pragma warning restore 0618
}
