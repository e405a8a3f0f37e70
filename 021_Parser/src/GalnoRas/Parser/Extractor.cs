using System;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Detectors.Encoding;
using GalnoRas.Parser.Detectors.MediaType;
using GalnoRas.Parser.Extractors.Metadata;
using GalnoRas.Parser.Extractors.Text;
using GalnoRas.Parser.Formatters;

namespace GalnoRas.Parser
{
	/// <summary>
	/// Provides methods for extracting data from documents.
	/// </summary>
	public partial class Extractor
	{
		readonly MediaTypeDetector mediaTypeDetector;
		readonly EncodingDetector encodingDetector;
		readonly INotificationReceiver notificationReceiver;
		readonly ExtractorFactory extractorFactory;

		/// <summary>
		/// Creates an instance of the <see cref="Extractor" /> class with default configuration.
		/// </summary>
		public static readonly Extractor Default
			= new Extractor();

		/// <summary>
		/// Initializes new instance of the <see cref="Extractor"/> class 
		/// with specified configuration.
		/// </summary>
		/// <param name="mediaTypeDetector">
		/// A media type detector presented by instance of <see cref="GalnoRas.Parser.Detectors.MediaType.MediaTypeDetector"/> class to be used and pass to the created extractor.
		///  If it is <c>null</c>, the Extractor will use default media type detector.
		/// </param>
		/// <param name="encodingDetector">
		/// An encoding detector presented by instance of <see cref="GalnoRas.Parser.Detectors.Encoding.EncodingDetector"/> class to be used and pass to the created extractor (for<see cref="GalnoRas.Parser.Extractors.Text.InteroperableWithGalnoRasTextExtractor"/>).
		/// </param>
		/// <param name="notificationReceiver">
		/// An notification receiver presented by instance of <see cref="GalnoRas.Parser.INotificationReceiver"/> class to be used and pass to the created extractor.
		/// </param>
		/// <param name="documentFormatter">
		/// A document formatter presented by instance of <see cref="GalnoRas.Parser.Formatters.DocumentFormatter"/> class to be used and pass to the created <see cref="GalnoRas.Parser.Extractors.Text.FormattedTextExtractor"/> or <see cref="GalnoRas.Parser.Extractors.Text.InteroperableWithGalnoRasFormattedTextExtractor"/>.
		/// </param>
		public Extractor(MediaTypeDetector mediaTypeDetector, EncodingDetector encodingDetector,
			INotificationReceiver notificationReceiver, DocumentFormatter documentFormatter)
		{
			// The fallback replaces only the stored detector. The factory below still receives the
			// caller's argument, which may be null.
			this.mediaTypeDetector = mediaTypeDetector ?? CompositeMediaTypeDetector.Default;
			// This may stay null. No default encoding detector is supplied.
			this.encodingDetector = encodingDetector;
			this.notificationReceiver = notificationReceiver;
			// The factory gets the raw constructor arguments, not the defaulted detector, so it
			// may hold a null detector while this instance uses the default.
			this.extractorFactory = new ExtractorFactory(documentFormatter, mediaTypeDetector, encodingDetector);
		}

		/// <summary>
		/// Gets a media type detector used by the extractor.
		/// </summary>
		public MediaTypeDetector MediaTypeDetector
		{
			get { return this.mediaTypeDetector; }
		}

		/// <summary>
		/// Gets an encoding detector used by the extractor.
		/// </summary>
		public EncodingDetector EncodingDetector
		{
			get { return this.encodingDetector; }
		}

		/// <summary>
		/// Extracts document properties from file with specified name.
		/// </summary>
		/// <param name="fileName">The name of document to extract document properties from.</param>
		/// <returns>
		/// A collection of document properties.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// <c>fileName</c> is a <c>null</c> reference.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// <c>fileName</c> is an empty string.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">
        /// File does not exist.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// An I/O error occurs.
        /// </exception>
		public MetadataCollection ExtractMetadata(string fileName)
		{
			return this.ExtractMetadata(fileName, (LoadOptions)null);
		}

		/// <summary>
		/// Extracts document properties from file with specified name with load options.
		/// </summary>
		/// <param name="fileName">The name of document to extract document properties from.</param>
		/// <param name="loadOptions">The options specifying how to load document.</param>
		/// <returns>
		/// A collection of document properties.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// <c>fileName</c> is a <c>null</c> reference.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// <c>fileName</c> is an empty string.
		/// </exception>
        /// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">
        /// File does not exist.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// An I/O error occurs.
        /// </exception>
		public MetadataCollection ExtractMetadata(string fileName, LoadOptions loadOptions)
		{
			try
			{
				// Cloning keeps the caller's options unchanged when the media type is filled in
				// below.
				var config = (loadOptions == null) ? new LoadOptions() : loadOptions.Clone();

				// The media type comes from the file name before the file is opened, so an
				// extension match wins over content detection in the stream overload. That
				// overload detects only when the media type is still null.
				if (config.MediaType == null)
					config.MediaType = MediaTypeDetector.Detect(fileName);

				// The stream is disposed here once the stream overload returns, so the returned
				// metadata must not depend on reading from it afterwards.
				using (var stream = File.OpenRead(fileName))
				{
					return this.ExtractMetadata(stream, config);
				}
			}
			catch (Exception ex)
			{
				// The notification is sent to both the per-call receiver and the extractor-wide
				// receiver before the exception is rethrown unchanged.
				this.SendNotificationMessage(
					loadOptions != null ? loadOptions.NotificationReceiver : null,
					NotificationMessage.CreateErrorMessage(ex.Message, ex));
				// Failures that the stream overload has already reported are reported again here,
				// so receivers may see the same error twice.
				throw;
			}
		}

		/// <summary>
		/// Extracts document properties from the specified stream.
		/// </summary>
		/// <param name="stream">Stream containing the document to be parsed.
		/// Stream must support seek operations.</param>
		/// <returns>
		/// A collection of document properties.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// <c>stream</c> is a <c>null</c> reference.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// <c>stream</c> doesn't support seek operations.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// The stream is of zero length.
		/// </exception>
        /// <exception cref="System.IO.IOException">The stream is in a closed state. An I/O error occurs.</exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
		public MetadataCollection ExtractMetadata(Stream stream)
		{
			return this.ExtractMetadata(stream, (LoadOptions)null);
		}

		/// <summary>
		/// Extracts document properties from the specified stream with load options.
		/// </summary>
		/// <param name="stream">Stream containing the document to be parsed.
		/// Stream must support seek operations.</param>
		/// <param name="loadOptions">The options specifying how to load document.</param>
		/// <returns>
		/// A collection of document properties.
		/// </returns>
		/// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
		/// If document is encrypted and password is incorrect.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
		/// If document is encrypted and common password list and load options are not provided.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
		/// Not enough information about document file type.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// <c>stream</c> is a <c>null</c> reference.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// <c>stream</c> doesn't support seek operations.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// The stream is of zero length.
		/// </exception>
		/// <exception cref="System.ObjectDisposedException">
		/// The stream is already disposed.
		/// </exception>
		/// <exception cref="System.IO.IOException">
		/// The stream is in a closed state. An I/O error occurs.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnknownMediaTypeException">
		/// Not enough information about document file type.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnsupportedMediaTypeException">
		/// Detected document file type is not supported.
		/// </exception>
		public MetadataCollection ExtractMetadata(Stream stream, LoadOptions loadOptions)
		{
            LoadOptions loadOptionsClone = null;
            try
            {
                // Only failures in media type detection are reported from this try block.
                // Exceptions from the factory or the metadata extraction below propagate without
                // any notification.
                loadOptionsClone = this.CloneLoadOptionsAndDetectMediaTypeIfNeed(stream, loadOptions);
            }
            catch (Exception ex)
            {
                this.SendNotificationMessage(
                    loadOptions != null ? loadOptions.NotificationReceiver : null,
                    NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }

            // A null or empty media type skips the factory entirely and goes to the warning path.
            var mediaType = loadOptionsClone.MediaType;
            MetadataExtractor extractor = 
                string.IsNullOrEmpty(mediaType) ? null : this.extractorFactory.CreateMetadataExtractor(stream, loadOptionsClone);

            if (extractor == null)
            {
                this.SendNotificationMessage(
                        loadOptions != null ? loadOptions.NotificationReceiver : null,
                        NotificationMessage.CreateWarningMessage(Messages.UnsupportedDocumentFormatMessage));
                // Unsupported formats return null with a warning instead of throwing. This differs
                // from the exception that detection itself may raise.
                return null;            
            }

            // The stream is not disposed here. Ownership stays with the caller.
            var metadata = extractor.ExtractMetadata(stream, loadOptionsClone);
            return metadata;
		}

        /// <summary>
        /// Extracts text from file with specified name. All special characters such as end of 
        /// page/column or cell will be replaced by space or new line character.
        /// </summary>
        /// <param name="fileName">The name of document to extract text from.</param>
        /// <returns><see cref="System.String"/> containing the extracted text.</returns>
        /// <exception cref="System.ArgumentNullException"><c>fileName</c> is a <c>null</c> reference.</exception>
        /// <exception cref="System.ArgumentException"><c>fileName</c> is an empty string.</exception>
        /// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">Thrown when file does not exist.</exception>
        /// <exception cref="System.IO.IOException">Thrown when I/O error has occured.</exception>
		public string ExtractText(string fileName)
		{
			return this.ExtractText(fileName, (LoadOptions)null);
		}

        /// <summary>
        /// Extracts text from file with specified name with load options. All special characters such as end of 
        /// page/column or cell will be replaced by space or new line character.
        /// </summary>
        /// <param name="fileName">The name of document to extract text from.</param>
        /// <param name="loadOptions">The options specifying how to load document.</param>
        /// <returns><see cref="System.String"/> containing the extracted text.</returns>
        /// <exception cref="System.ArgumentNullException"><c>fileName</c> is a <c>null</c> reference.</exception>
        /// <exception cref="System.ArgumentException"><c>fileName</c> is an empty string.</exception>
        /// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">Thrown when file does not exist.</exception>
        /// <exception cref="System.IO.IOException">Thrown when I/O error has occured.</exception>
		public string ExtractText(string fileName, LoadOptions loadOptions)
		{
			try
			{
				// The caller's options are never modified. Each call works on its own copy.
				var config = (loadOptions == null) ? new LoadOptions() : loadOptions.Clone();

				// Only a null media type triggers detection. An empty string set by the caller is
				// kept and passed on as it is.
				if (config.MediaType == null)
					config.MediaType = MediaTypeDetector.Detect(fileName);

				using (var stream = File.OpenRead(fileName))
				{
					// If the file has no detectable type, the stream overload returns null rather
					// than throwing, so this method can also return null.
					return this.ExtractText(stream, config);
				}
			}
			catch (Exception ex)
			{
				// Errors thrown inside the stream overload are already reported there, and they
				// are reported again here.
				this.SendNotificationMessage(
					loadOptions != null ? loadOptions.NotificationReceiver : null,
					NotificationMessage.CreateErrorMessage(ex.Message, ex));
				throw;
			}
		}

		/// <summary>
		/// Extracts text from specified stream.
		/// All special characters such as end of page/column 
		/// or cell will be replaced by space or new line character.
		/// </summary>
		/// <param name="stream">Stream containing the document to be parsed.
		/// Stream must support seek operations.
		/// </param>
		/// <returns><see cref="System.String"/> containing the extracted text.</returns>
        /// <exception cref="System.IO.IOException">The stream is in a closed state. An I/O error occurs.</exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// Not enough information about document file type.
        /// </exception>
		 public string ExtractText(Stream stream)
		{
			return this.ExtractText(stream, (LoadOptions)null);
		}

		/// <summary>
		/// Extracts text from specified stream with load options.
		/// All special characters such as end of page/column 
		/// or cell will be replaced by space or new line character.
		/// </summary>
		/// <param name="stream">Stream containing the document to be parsed.
		/// Stream must support seek operations.
		/// </param>
		/// <param name="loadOptions">The options specifying how to load document.</param>
		/// <returns><see cref="System.String"/> containing the extracted text.</returns>
		/// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
		/// If document is encrypted and password is incorrect.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
		/// If document is encrypted and common password list and load options are not provided.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
		/// Not enough information about document file type.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// <c>stream</c> is a <c>null</c> reference.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// <c>stream</c> doesn't support seek operations.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// The stream is of zero length.
		/// </exception>
		/// <exception cref="System.ObjectDisposedException">
		/// The stream is already disposed.
		/// </exception>
		/// <exception cref="System.IO.IOException">
		/// An I/O error occurs.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnknownMediaTypeException">
		/// Not enough information about document file type.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnsupportedMediaTypeException">
		/// Detected document file type is not supported.
		/// </exception>
		public string ExtractText(Stream stream, LoadOptions loadOptions)
		{
            LoadOptions loadOptionsClone = null;
            try
            {
                // The clone is made in a separate try block so that detection failures are
                // reported before the text extractor is created.
                loadOptionsClone = this.CloneLoadOptionsAndDetectMediaTypeIfNeed(stream, loadOptions);
            }
            catch (Exception ex)
            {
                this.SendNotificationMessage(
                    loadOptions != null ? loadOptions.NotificationReceiver : null,
                    NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }

            // The factory call sits outside the try block, so an exception while creating the
            // extractor is neither reported nor followed by a dispose.
            TextExtractor extractor = this.extractorFactory.CreateTextExtractor(stream, loadOptionsClone);
            try
			{
                // A null extractor means the type is not supported. Unlike metadata extraction,
                // null is returned here with no warning.
                return extractor != null ? extractor.ExtractAll() : null;
			}
			catch (Exception ex)
			{
				this.SendNotificationMessage(
					loadOptions != null ? loadOptions.NotificationReceiver : null,
					NotificationMessage.CreateErrorMessage(ex.Message, ex));
				throw;
            }
            finally
            {
                // The extractor is disposed even when the extraction throws. The caller's stream
                // is left open.
                if (extractor != null)
                {
                    extractor.Dispose();
                }
            }
		}

        /// <summary>
        /// Extracts formatted text from file with specified name. All special characters such as end of 
        /// page/column or cell will be replaced by space or new line character.
        /// </summary>
        /// <param name="fileName">The name of document to extract text from.</param>
        /// <returns><see cref="System.String"/> containing the extracted text.</returns>
        /// <exception cref="System.ArgumentNullException"><c>fileName</c> is a <c>null</c> reference.</exception>
        /// <exception cref="System.ArgumentException"><c>fileName</c> is an empty string.</exception>
        /// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">Thrown when file does not exist.</exception>
        /// <exception cref="System.IO.IOException">Thrown when I/O error has occured.</exception>
		public string ExtractFormattedText(string fileName)
		{
			return this.ExtractFormattedText(fileName, (LoadOptions)null);
		}

        /// <summary>
        /// Extracts formatted text from file with specified name with load options. All special characters such as end of 
        /// page/column or cell will be replaced by space or new line character.
        /// </summary>
        /// <param name="fileName">The name of document to extract text from.</param>
        /// <param name="loadOptions">The options specifying how to load document.</param>
        /// <returns><see cref="System.String"/> containing the extracted text.</returns>
        /// <exception cref="System.ArgumentNullException"><c>fileName</c> is a <c>null</c> reference.</exception>
        /// <exception cref="System.ArgumentException"><c>fileName</c> is an empty string.</exception>
        /// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">Thrown when file does not exist.</exception>
        /// <exception cref="System.IO.IOException">Thrown when I/O error has occured.</exception>
		public string ExtractFormattedText(string fileName, LoadOptions loadOptions)
		{
			try
			{
				// The options are copied so that setting the detected media type does not leak
				// back into the caller's object.
				var config = (loadOptions == null) ? new LoadOptions() : loadOptions.Clone();

				// Extension-based detection here means a mislabelled file is parsed as the type
				// its extension suggests.
				if (config.MediaType == null)
					config.MediaType = MediaTypeDetector.Detect(fileName);

				using (var stream = File.OpenRead(fileName))
				{
					// The file stream is closed when this returns, so all reading must finish
					// inside the stream overload.
					return this.ExtractFormattedText(stream, config);
				}
			}
			catch (Exception ex)
			{
				// Exceptions already reported by the stream overload reach the receivers a second
				// time here.
				this.SendNotificationMessage(
					loadOptions != null ? loadOptions.NotificationReceiver : null,
					NotificationMessage.CreateErrorMessage(ex.Message, ex));
				throw;
			}
		}

		/// <summary>
		/// Extracts formatted text from specified stream.
		/// All special characters such as end of page/column 
		/// or cell will be replaced by space or new line character.
		/// </summary>
		/// <param name="stream">Stream containing the document to be parsed.
		/// Stream must support seek operations.
		/// </param>
		/// <returns><see cref="System.String"/> containing the extracted text.</returns>
        /// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
        /// If document is encrypted and password is incorrect.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
        /// If document is encrypted and password is not provided.
        /// </exception>
        /// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
        /// If document file type is not supported.
        /// </exception>
        /// <exception cref="System.IO.IOException">Thrown when I/O error has occured.</exception>
		public string ExtractFormattedText(Stream stream)
		{
			return this.ExtractFormattedText(stream, (LoadOptions)null);
		}


		/// <summary>
		/// Extracts formatted text from specified stream with load options.
		/// All special characters such as end of page/column 
		/// or cell will be replaced by space or new line character.
		/// </summary>
		/// <param name="stream">Stream containing the document to be parsed.
		/// Stream must support seek operations.
		/// </param>
		/// <param name="loadOptions">The options specifying how to load document.</param>
		/// <returns><see cref="System.String"/> containing the extracted text.</returns>
		/// <exception cref="GalnoRas.Parser.Data.InvalidPasswordException">
		/// If document is encrypted and password is incorrect.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.DocumentProtectedException">
		/// If document is encrypted and common password list and load options are not provided.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnsupportedDocumentFormatException">
		/// Not enough information about document file type.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// <c>stream</c> is a <c>null</c> reference.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// <c>stream</c> doesn't support seek operations.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// The stream is of zero length.
		/// </exception>
		/// <exception cref="System.ObjectDisposedException">
		/// The stream is already disposed.
		/// </exception>
		/// <exception cref="System.IO.IOException">
		/// An I/O error occurs.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnknownMediaTypeException">
		/// Not enough information about document file type.
		/// </exception>
		/// <exception cref="GalnoRas.Parser.Data.UnsupportedMediaTypeException">
		/// Detected document file type is not supported.
		/// </exception>
		public string ExtractFormattedText(Stream stream, LoadOptions loadOptions)
		{
            LoadOptions loadOptionsClone = null;
            try
            {
                // A failure here is reported and rethrown before any formatter or extractor is
                // created.
                loadOptionsClone = this.CloneLoadOptionsAndDetectMediaTypeIfNeed(stream, loadOptions);
            }
            catch (Exception ex)
            {
                this.SendNotificationMessage(
                    loadOptions != null ? loadOptions.NotificationReceiver : null,
                    NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }

            // This is created outside the try block, so errors from the factory are not reported
            // and no extractor needs disposing.
            TextExtractor extractor = this.extractorFactory.CreateFormattedTextExtractor(stream, loadOptionsClone);
            try
			{
                // An unsupported type gives null silently, the same as in plain text extraction.
                return extractor != null ? extractor.ExtractAll() : null;
            }
			catch (Exception ex)
			{
				this.SendNotificationMessage(
					loadOptions != null ? loadOptions.NotificationReceiver : null,
					NotificationMessage.CreateErrorMessage(ex.Message, ex));
				throw;
            }
            finally
            {
                // Disposal runs on success and on failure. The caller's stream itself is never
                // closed here.
                if (extractor != null)
                {
                    extractor.Dispose();
                }
            }        
        }

		/// <summary>
		/// Sends notification message to specified receiver.
		/// </summary>
		/// <param name="receiver">Notification receiver.</param>
		/// <param name="message">Notification message.</param>
		protected void SendNotificationMessage(INotificationReceiver receiver, 
			NotificationMessage message)
		{
			// A null message is dropped. Each receiver is called independently, so the same
			// receiver passed both per call and in the constructor gets the message twice.
			if (receiver != null && message != null)
				receiver.ProcessMessage(message);

			// An exception from the per-call receiver above stops this one from being called and
			// replaces the exception being reported.
			if (this.notificationReceiver != null && message != null)
				this.notificationReceiver.ProcessMessage(message);
        }

        /// <summary>
        /// The caller's options are never mutated. A new default instance is used when none are
        /// given, so the result is never null.
        /// </summary>
        private LoadOptions CloneLoadOptionsAndDetectMediaTypeIfNeed(Stream stream, LoadOptions loadOptions)
        {
            var loadOptionsClone = (loadOptions == null) ? new LoadOptions() : loadOptions.Clone();
            // Detect media type if it is not specified
            if (loadOptionsClone.MediaType == null)
            {
                // Detect media type
                loadOptionsClone.MediaType = MediaTypeDetector.Detect(stream, loadOptionsClone);
            }

            // The media type may still be null or empty if nothing was detected, and callers must
            // handle that case.
            return loadOptionsClone;
        }
	}
}
