/*
 * Detects file types from streams for the viewer. Detect resolves a format using the load options'
 * password and maps it to a viewer file type, handing off to the base fallback when no format is
 * found. The helpers test for PDF, Excel 2003 XML or a specific email container. Each routine logs
 * its progress, treats a detector exception as a negative result and rewinds a seekable stream
 * afterward, so later readers start from the beginning.
 */
using System;
using System.IO;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

internal sealed class FileTypeDetector3 : FileTypeDetectorBase
{
    private readonly ILogger logger;

    public FileTypeDetector3(IViewerFactory settings, ILogger logger) : base(settings)
    {
        this.logger = logger;
    }

    public override FileTypeDetection Detect(Func<Stream> stream, Func<LoadOptions> options)
    {
		// Both factories are invoked once here, and the fallback receives the original delegates,
		// not these results.
		var streamFunction = stream.Invoke();
		var loadOptions = options.Invoke();
		var result = FileType.Unknown;

		var detector = new FileFormatDetector();
		var param = new StreamSource(streamFunction);
		DocumentFormat2 format = DocumentFormat2.Undefined;
		logger.Trace("Detecting file type from stream.");

		try
		{
			format = detector.DetectWithPassword(param, loadOptions.Password);
		}
		catch(Exception)
		{
			logger.Warning("Failed to detect file type.");
		} finally
		{
			StreamHelpers2.RewindIfSeekable(streamFunction);
		}

		if (format != DocumentFormat2.Undefined)
		{
			result = ViewerFileTypes.ToViewerFileType(format);
			// If the detector knows the format but the viewer has no type for it, the result is
			// Unknown and the fallback is not used.
			if (result == FileType.Unknown)
			{
				logger.Warning("Failed to detect file type.");
			}
			else
			{
				logger.Trace("File type detected successfully: " + result.FileFormat + " (" + result.Extension + ")");
			}
		}
		else
		{
			logger.Warning("Failed to detect file type.");
			return DetectFallback(stream, options);
		}

		return new FileTypeDetection(result);
    }

    internal static bool IsPdf(Stream stream, ILogger logger)
    {
        FileFormatDetector detecror = new FileFormatDetector();
		var param = new StreamSource(stream);
		logger.Trace("Detecting if file is PDF.");

        try
        {
			return detecror.IsPdf(param);
		}
        catch (Exception)
        {
            logger.Warning("Failed to detect file type.");
        } finally
        {
			StreamHelpers2.RewindIfSeekable(stream);
		}

		return false;
	}

	internal static bool IsExcel2003Xml(Stream stream, ILogger logger)
	{
		FileFormatDetector detector = new FileFormatDetector();
		var param = new StreamSource(stream);
		logger.Trace("Detecting if file is Excel 2003 XML.");

		try
		{
			return detector.IsExcel2003Xml(param);
		}
		catch (Exception)
		{
			logger.Warning("Failed to detect file type.");
		}
		finally
		{
			StreamHelpers2.RewindIfSeekable(stream);
		}

		return false;
	}

    internal static FileType DetectEmailFormat(Stream stream, ILogger logger)
	{
        if (stream == null)
        {
			// Unlike the other helpers, this one throws on null arguments instead of treating them
			// as a failed detection.
			throw new ArgumentNullException("stream");
		}

		if (logger == null)
		{
			throw new ArgumentNullException("logger");
		}

		FileFormatDetector detecror = new FileFormatDetector();
		var param = new StreamSource(stream);
		logger.Trace("Detecting exact email format for input file.");

        try
        {
			// Each recognised email or contact format maps one-to-one, and any other detected
			// format yields Unknown.
			var format = detecror.DetectWithPassword(param, null);
			if (format == DocumentFormat2.Msg)
			{
				return FileType.MSG;
			}

			if (format == DocumentFormat2.Mbox)
			{
				return FileType.MBOX;
			}

			if (format == DocumentFormat2.Eml)
			{
				return FileType.EML;
			}

			if (format == DocumentFormat2.Emlx)
			{
				return FileType.EMLX;
			}

			if (format == DocumentFormat2.Pst)
			{
				return FileType.PST;
			}

			if (format == DocumentFormat2.Ost)
			{
				return FileType.OST;
			}

			if (format == DocumentFormat2.Vcf)
			{
				return FileType.VCF;
			}

			return FileType.Unknown;

		}
		catch (Exception ex)
		{
			logger.Warning(string.Format("Failed to detect exact email format: {0}.", (object)ex.Message));
		}
		finally
		{
			StreamHelpers2.RewindIfSeekable(stream);
		}

		return FileType.Unknown;
	}
}
