/*
 * Chooses a file type for viewing, preferring the type given in the load options and falling back
 * to content detection, and passes search-index log messages to the index settings' logger.
 */
using System;
using System.IO;
using GalnoRas.Viewer.Options;

internal sealed class FileTypeDetector : FileTypeDetectorBase
{
	private readonly GalnoRas.Viewer.Logging.ILogger logger;

	public FileTypeDetector(IViewerFactory factory, GalnoRas.Viewer.Logging.ILogger logger) : base(factory)
	{
		this.logger = logger;
	}

	public override FileTypeDetection DetectFileType(Func<Stream> readStream, Func<LoadOptions> loadOptions)
	{
		LoadOptions options = loadOptions();
		Stream stream = readStream();
		// A requested AI type becomes PDF when the stream passes the PDF check. AI content that
		// fails the check falls through and keeps the AI type.
		if (options.FileType == GalnoRas.Viewer.FileType.AI && FileTypeDetector3.IsPdf(stream, this.logger))
			return new FileTypeDetection(GalnoRas.Viewer.FileType.PDF);

		if (options.FileType != GalnoRas.Viewer.FileType.Unknown)
			return new FileTypeDetection(options.FileType);

		// Only Unknown reaches base detection, which gets the original delegates and not the
		// stream opened above.
		return avzf(readStream, loadOptions);
	}
}

internal sealed class SearchIndexLogger
{
	private readonly GalnoRas.Search.IndexSettings indexSettings;

	public SearchIndexLogger(GalnoRas.Search.IndexSettings indexSettings)
	{
		this.indexSettings = indexSettings;
	}

	public void LogError(string message)
	{
		this.indexSettings.GetLoggerOrDefault().Error(message);
	}

	public void LogTrace(string message)
	{
		this.indexSettings.GetLoggerOrDefault().Trace(message);
	}
}
