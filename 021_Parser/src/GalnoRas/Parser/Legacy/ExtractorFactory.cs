using GalnoRas.Parser.Legacy.Detectors.Encoding;
using GalnoRas.Parser.Legacy.Detectors.MediaType;
using GalnoRas.Parser.Legacy.Formatters;
using System;
using System.IO;

namespace GalnoRas.Parser.Legacy
{
	/// <summary>
	/// Represents a <see cref="IContainerFactory"/> with predefined detectors and formatters.
	/// </summary>
	[ObsoleteAttribute("This class is obsolete and will be available till January 2020 (v20.1)")]
	public class ExtractorFactory : IContainerFactory
	{
		private readonly DocumentFormatter documentFormatter;
		private readonly MediaTypeDetector mediaTypeDetector;
		private readonly EncodingDetector encodingDetector;
		private readonly INotificationReceiver notificationReceiver;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtractorFactory"/> class.
		/// </summary>
		/// <param name="documentFormatter">Text formatter.</param>
		/// <param name="mediaTypeDetector">Media type detector.</param>
		/// <param name="encodingDetector">Encoding detector.</param>
		/// <param name="notificationReceiver">Notification receiver.</param>
		public ExtractorFactory(DocumentFormatter documentFormatter, MediaTypeDetector mediaTypeDetector, EncodingDetector encodingDetector, INotificationReceiver notificationReceiver)
		{
			this.documentFormatter = documentFormatter;
			// A null media type detector falls back to the shared composite default, so
			// MediaTypeDetector is never null for later Detect calls; the other three
			// renlevextors may stay null.
			this.mediaTypeDetector = mediaTypeDetector ?? GalnoRas.Parser.Legacy.Detectors.MediaType.CompositeMediaTypeDetector.Default;
			this.encodingDetector = encodingDetector;
			this.notificationReceiver = notificationReceiver;
		}

		/// <summary>
		/// Gets document formatter.
		/// </summary>
		public DocumentFormatter DocumentFormatter => documentFormatter;

		/// <summary>
		/// Gets media type detector.
		/// </summary>
		public MediaTypeDetector MediaTypeDetector => mediaTypeDetector;

		/// <summary>
		/// Gets encoding detector.
		/// </summary>
		public EncodingDetector EncodingDetector => encodingDetector;

		/// <summary>
		/// Creates text extractor.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <returns>Text extractor.</returns>
		public GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor CreateTextExtractor(string fileName)
		{
			return CreateTextExtractor(fileName, null);
		}

		/// <summary>
		/// Creates text extractor.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="loadOptions">Load options.</param>
		/// <returns>Text extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor CreateTextExtractor(string fileName, LoadOptions loadOptions)
		{
			try
			{
				// The caller's options are cloned so that filling in MediaType or
				// NotificationReceiver below never alters the object the caller passed in.
				var opts = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
				// An explicit MediaType from the caller wins; the file name is used for detection
				// only when none was given, and the stream overload then skips its own detection.
				opts.MediaType = opts.MediaType ?? MediaTypeDetector.Detect(fileName);
				// The opened file stream is handed to the extractor; it is disposed only when no
				// extractor is created.
				return OpenAndCreate(fileName, stream => CreateTextExtractor(stream, opts));
			}
			catch (Exception e)
			{
				// The error goes to the caller's own receiver (from the original options, not the
				// clone) and to the factory receiver, then the exception is rethrown unchanged.
				SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
				throw;
			}
		}

		/// <summary>
		/// Creates text extractor.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <returns>Text extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor CreateTextExtractor(Stream stream)
		{
			return CreateTextExtractor(stream, null);
		}

		/// <summary>
		/// Creates text extractor.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <param name="loadOptions">Load options.</param>
		/// <returns>Text extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor CreateTextExtractor(Stream stream, LoadOptions loadOptions)
		{
			// The clone is made outside the try block, so a failure in Clone reaches the caller
			// without an error notification.
			var opts = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
			try
			{
				DetectMediaTypeFromStreamIfNecessary(stream, opts);
				// This must run after detection and before the extractor is created, so the
				// extractor sees the combined receiver in opts.
				AddNotificationReceiverIfNecessary(loadOptions, opts);
				string mediaType = opts.MediaType;
				// An empty or undetected media type counts as unsupported; the method then warns
				// and returns null rather than throwing.
				bool isSupported = !string.IsNullOrEmpty(mediaType) && IsTextSupported(mediaType);
				if (!isSupported)
				{
					// The warning uses the original options' receiver because opts may already
					// hold a composite that includes the factory receiver, which
					// SendNotificationMessage also notifies.
					SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateWarningMessage(GalnoRas.Parser.Legacy.Properties.Resources.UnsupportedFileFormat));
				}
				return isSupported ? ExtractorKit.CreateTextExtractor(mediaType, stream, opts) : null;
			}
			catch (Exception e)
			{
				SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
				throw;
			}
		}

		/// <summary>
		/// Creates formatted text extractor.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <returns>Text extractor.</returns>
		public GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor CreateFormattedTextExtractor(string fileName)
		{
			return CreateFormattedTextExtractor(fileName, null);
		}

		/// <summary>
		/// Creates formatted text extractor.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="loadOptions">Load options.</param>
		/// <returns>Text extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor CreateFormattedTextExtractor(string fileName, LoadOptions loadOptions)
		{
			try
			{
				var opts = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
				opts.MediaType = opts.MediaType ?? MediaTypeDetector.Detect(fileName);
				return OpenAndCreate(fileName, stream => CreateFormattedTextExtractor(stream, opts));
			}
			catch (Exception e)
			{
				SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
				throw;
			}
		}

		/// <summary>
		/// Creates formatted text extractor.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <returns>Text extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor CreateFormattedTextExtractor(Stream stream)
		{
			return CreateFormattedTextExtractor(stream, null);
		}

		/// <summary>
		/// Creates formatted text extractor.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <param name="loadOptions">Load options.</param>
		/// <returns>Text extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor CreateFormattedTextExtractor(Stream stream, LoadOptions loadOptions)
		{
			try
			{
				var opts = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
				DetectMediaTypeFromStreamIfNecessary(stream, opts);
				AddNotificationReceiverIfNecessary(loadOptions, opts);
				string mediaType = opts.MediaType;
				bool isSupported = !string.IsNullOrEmpty(mediaType) && IsFormattedTextSupported(mediaType);
				if (!isSupported)
				{
					SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateWarningMessage(GalnoRas.Parser.Legacy.Properties.Resources.UnsupportedFileFormat));
				}
				GalnoRas.Parser.Legacy.Extractors.Text.TextExtractor extractor = isSupported ? ExtractorKit.CreateFormattedTextExtractor(mediaType, stream, opts) : null;
				// Only extractors that accept a formatter get the factory's DocumentFormatter; the
				// assignment happens even when that formatter is null, and a null extractor is
				// skipped by the type test.
				GalnoRas.Parser.Legacy.Extractors.ITextExtractorWithFormatter extractorWithFormatter = extractor as GalnoRas.Parser.Legacy.Extractors.ITextExtractorWithFormatter;
				if (extractorWithFormatter != null)
				{
					extractorWithFormatter.DocumentFormatter = DocumentFormatter;
				}
				return extractor;
			}
			catch (Exception e)
			{
				SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
				throw;
			}
		}

		/// <summary>
		/// Creates metadata extractor.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <returns>Metadata extractor.</returns>
		public GalnoRas.Parser.Legacy.Extractors.Metadata.MetadataExtractor CreateMetadataExtractor(string fileName)
		{
			return CreateMetadataExtractor(fileName, null);
		}

		/// <summary>
		/// Creates metadata extractor.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="loadOptions">Load options.</param>
		/// <returns>Metadata extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Metadata.MetadataExtractor CreateMetadataExtractor(string fileName, LoadOptions loadOptions)
		{
			try
			{
				var opts = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
				opts.MediaType = opts.MediaType ?? MediaTypeDetector.Detect(fileName);
				using (Stream stream = File.OpenRead(fileName))
				{
					return CreateMetadataExtractor(stream, opts);
				}
			}
			catch (Exception e)
			{
				SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
				throw;
			}
		}

		/// <summary>
		/// Creates metadata extractor.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <returns>Metadata extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Metadata.MetadataExtractor CreateMetadataExtractor(Stream stream)
		{
			return CreateMetadataExtractor(stream, null);
		}

		/// <summary>
		/// Creates metadata extractor.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <param name="loadOptions">Load options.</param>
		/// <returns>Metadata extractor.</returns>
		public virtual GalnoRas.Parser.Legacy.Extractors.Metadata.MetadataExtractor CreateMetadataExtractor(Stream stream, LoadOptions loadOptions)
		{
			try
			{
				var opts = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
				DetectMediaTypeFromStreamIfNecessary(stream, opts);
				// Unlike the other stream overloads, no notification receiver is merged into opts
				// here, and the stream and options are not passed to the metadata extractor.
				string mediaType = opts.MediaType;
				bool isSupported = !string.IsNullOrEmpty(mediaType) && IsMetadataSupported(mediaType);
				if (!isSupported)
				{
					SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateWarningMessage(GalnoRas.Parser.Legacy.Properties.Resources.UnsupportedFileFormat));
				}
				return isSupported ? ExtractorKit.CreateMetadataExtractor(mediaType) : null;
			}
			catch (Exception e)
			{
				SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
				throw;
			}
		}

		/// <summary>
		/// Creates container.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <returns>Container.</returns>
		public GalnoRas.Parser.Legacy.Containers.Container CreateContainer(string fileName)
		{
			return CreateContainer(fileName, null);
		}

		/// <summary>
		/// Creates container.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="loadOptions">Load options.</param>
		/// <returns>Container.</returns>
		public virtual GalnoRas.Parser.Legacy.Containers.Container CreateContainer(string fileName, LoadOptions loadOptions)
		{
			try
			{
				var opts = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
				opts.MediaType = opts.MediaType ?? MediaTypeDetector.Detect(fileName);
				return OpenAndCreate(fileName, stream => CreateContainer(stream, opts));
			}
			catch (Exception e)
			{
				SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
				throw;
			}
		}

		/// <summary>
		/// Creates container.
		/// </summary>
		/// <param name="stream">stream.</param>
		/// <returns>Container.</returns>
		public GalnoRas.Parser.Legacy.Containers.Container CreateContainer(Stream stream)
		{
			return CreateContainer(stream, null);
		}

		/// <summary>
		/// Creates container.
		/// </summary>
		/// <param name="stream">stream.</param>
		/// <param name="loadOptions">Load options.</param>
		/// <returns>Container.</returns>
		public virtual GalnoRas.Parser.Legacy.Containers.Container CreateContainer(Stream stream, LoadOptions loadOptions)
		{
			try
			{
				var opts = loadOptions == null ? new LoadOptions() : loadOptions.Clone();
				DetectMediaTypeFromStreamIfNecessary(stream, opts);
				AddNotificationReceiverIfNecessary(loadOptions, opts);
				string mediaType = opts.MediaType;
				bool isSupported = !string.IsNullOrEmpty(mediaType) && IsContainerSupported(mediaType);
				if (isSupported)
				{
					GalnoRas.Parser.Legacy.Containers.Container container = ExtractorKit.CreateContainer(mediaType, stream, opts);
					// The container is stamped with the detected media type and the encoding from
					// the options, so it reports the same values used to choose it.
					container.MediaType = opts.MediaType;
					container.Encoding = opts.Encoding;
					return container;
				}
				else
				{
					SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateWarningMessage(GalnoRas.Parser.Legacy.Properties.Resources.UnsupportedFileFormat));
				}
				return null;
			}
			catch (Exception e)
			{
				SendNotificationMessage(loadOptions == null ? null : loadOptions.NotificationReceiver, NotificationMessage.CreateErrorMessage(e.Message, e));
				throw;
			}
		}

		/// <summary>
		/// Gets document info object.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <returns>Document info object.</returns>
		public DocumentInfo GetDocumentInfo(string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException(Resource.FileNameCannotBeNull);
			}

			// The file stream is disposed here because GetDocumentInfo only detects the media type
			// and keeps no reference to the stream.
			using (Stream stream = File.OpenRead(fileName))
			{
				DocumentInfo info = GetDocumentInfo(stream);
				return info;
			}
		}

		/// <summary>
		/// Gets document information.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <returns>Document info object.</returns>
		public DocumentInfo GetDocumentInfo(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException(Resource.StreamCannotBeNull);
			}
			try
			{
				// Detection here ignores any load options and reads the stream directly.
				string mediaType = MediaTypeDetector.Detect(stream);
				// A null media type yields false for every capability instead of being passed to
				// the support checks.
				DocumentInfo info = new DocumentInfo(mediaType != null && IsTextSupported(mediaType), mediaType != null && IsFormattedTextSupported(mediaType), mediaType != null && IsMetadataSupported(mediaType), mediaType != null && IsContainerSupported(mediaType));
				return info;
			}
			catch (ArgumentException)
			{
				// Argument errors during detection are reported as "nothing supported" instead of
				// being thrown.
				return new DocumentInfo(false, false, false, false);
			}
			catch (GalnoRasParserException)
			{
				// Some exception can occur during media type detection.
				// For example, if document is corrupted at all the media type
				// cannot be determined correctly, and some exception may be thrown.
				return new DocumentInfo(false, false, false, false);
			}
		}

		/// <summary>
		/// Gets value indicating whether text extraction is supported for the specified media type.
		/// </summary>
		/// <param name="mediaType">Media type.</param>
		/// <returns>True if text extraction is supported; otherwise, false.</returns>
		protected virtual bool IsTextSupported(string mediaType)
		{
			return ExtractorKit.IsTextSupported(mediaType);
		}

		/// <summary>
		/// Gets value indicating whether formatted text extraction is supported for the specified media type.
		/// </summary>
		/// <param name="mediaType">Media type.</param>
		/// <returns>True if formatted text extraction is supported; otherwise, false.</returns>
		protected virtual bool IsFormattedTextSupported(string mediaType)
		{
			return ExtractorKit.IsFormattedTextSupported(mediaType);
		}

		/// <summary>
		/// Gets value indicating whether metadata extraction is supported for the specified media type.
		/// </summary>
		/// <param name="mediaType">Media type.</param>
		/// <returns>True if metadata extraction is supported; otherwise, false.</returns>
		protected virtual bool IsMetadataSupported(string mediaType)
		{
			return ExtractorKit.IsMetadataSupported(mediaType);
		}

		/// <summary>
		/// Gets value indicating whether container extraction is supported for the specified media type.
		/// </summary>
		/// <param name="mediaType">Media type.</param>
		/// <returns>True if container extraction is supported; otherwise, false.</returns>
		protected virtual bool IsContainerSupported(string mediaType)
		{
			return ExtractorKit.IsContainerSupported(mediaType);
		}

		/// <summary>
		/// Sends notification message to notification receiver.
		/// </summary>
		/// <param name="receiver">Notification receiver.</param>
		/// <param name="message">Notification message.</param>
		protected void SendNotificationMessage(INotificationReceiver receiver, NotificationMessage message)
		{
			// The per-call receiver is notified first and the factory receiver second; either may
			// be null, and a null message is dropped.
			if (receiver != null && message != null)
			{
				receiver.ProcessMessage(message);
			}
			if (notificationReceiver != null && message != null)
			{
				notificationReceiver.ProcessMessage(message);
			}
		}

		/// <summary>
		/// Builds the receiver stored in the cloned options. With a factory receiver and a caller
		/// receiver, both are wrapped in a composite with the caller's first. With only a factory
		/// receiver, that one is used. With no factory receiver, the caller's receiver in the clone
		/// is left as it is.
		/// </summary>
		private void AddNotificationReceiverIfNecessary(LoadOptions actualLoadOptions, LoadOptions optionsToModify)
		{
			if (notificationReceiver != null)
			{
				if (actualLoadOptions != null && actualLoadOptions.NotificationReceiver != null)
				{
					optionsToModify.NotificationReceiver = new CompositeNotificationReceiver(new INotificationReceiver[] { actualLoadOptions.NotificationReceiver, notificationReceiver });
				}
			}
			if (notificationReceiver != null)
			{
				if (actualLoadOptions == null || actualLoadOptions.NotificationReceiver == null)
				{
					optionsToModify.NotificationReceiver = notificationReceiver;
				}
			}
		}

		private void DetectMediaTypeFromStreamIfNecessary(Stream stream, LoadOptions optionsToModify)
		{
			// Detection runs only when neither the caller nor the file name overload set a media
			// type, so an explicit value is never overwritten.
			if (optionsToModify.MediaType == null)
			{
				optionsToModify.MediaType = MediaTypeDetector.Detect(stream, optionsToModify);
			}
		}

		/// <summary>
		/// Opens the file and hands the stream to <paramref name="create"/>. The created object takes
		/// the stream; it is disposed here only when nothing is created.
		/// </summary>
		private static T OpenAndCreate<T>(string fileName, Func<Stream, T> create) where T : class
		{
			Stream stream = File.OpenRead(fileName);
			T result = null;
			try
			{
				result = create(stream);
				return result;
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
