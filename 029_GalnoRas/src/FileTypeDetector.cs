/*
 * Chooses a FileType for an input stream by reading native header signatures through
 * FileFormatDetector, falling back to parser-based loading when no format is found. The input is
 * always wrapped in ReadOnlyStreamWrapper, and each detection attempt ends by rewinding the stream
 * if it can seek, so later readers start at the beginning. The static helpers run single checks
 * (PDF, XLS 2003 or a set of mail formats) with the same pattern: exceptions are logged as
 * warnings and turned into a negative answer.
 */
using System;
using System.IO;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

internal sealed class FileTypeDetector : ResourceLoaderBase
{
    private readonly ILogger logger;

    public FileTypeDetector(IDocumentFactory factory, ILogger logger) : base(factory)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Both delegates are called once, and the stream is used from its current position.
    /// </summary>
    public override FileTypePair CreateDocument(Func<Stream> getStream, Func<LoadOptions> getLoadOptions)
    {
        FileType fileType;

        Stream stream = getStream();
        FileFormatDetector reader = new FileFormatDetector();

        LoadOptions loadOptions = getLoadOptions();

        ReadOnlyStreamWrapper sr = new ReadOnlyStreamWrapper(stream);
        FileFormat2 detectedFormat = FileFormat2.Undefined;
        logger.Trace("Starting automatic file detection with native header signatures");
        try
        {
            // Passes the password from the load options, so detection can also work on protected
            // files.
            detectedFormat = reader.DetectFormatWithPassword(sr, loadOptions.Password);
        }
        catch (Exception)
        {
            // Any detection error is swallowed here and leaves detectedFormat as Undefined, which
            // sends control to the parser fallback below.
            logger.Warning("Native file type detection engine has failed, we performing a try to load file using parsers");
        }
        finally
        {
            // Runs on success and on failure, so the mapping step and LoadInner both see a rewound
            // stream.
            StreamExtensions.RewindIfSeekable(stream);
        }

        if (detectedFormat != FileFormat2.Undefined)
        {
            fileType = ViewerFileTypes.GetFileType(detectedFormat);

            // A ZIP container can also hold an OFD package, so the stream is probed again and the
            // type is replaced when the probe matches.
            if (fileType == FileType.ZIP)
            {
                long originalPosition = sr.Position;

                bool isOfd = reader.IsOfd(sr);

                // Puts the wrapper back where it was before the probe, so the probe does not shift
                // the stream that follows.
                if (sr.Position != originalPosition) sr.Position = originalPosition;

                if (isOfd) fileType = FileType.OFD;
            }

            // A format that maps to Unknown is still returned as a FileTypePair; only an Undefined
            // detection result goes to LoadInner.
            if (fileType == FileType.Unknown)
            {
                logger.Warning("Native file type detection engine has failed, we performing a try to load file using parsers");
            }
            else
            {
                logger.Trace($"Native file type detection engine has detected '{fileType.FileFormat}' file type with extension '{fileType.Extension}'");
            }

            return new FileTypePair(fileType);
        }

        logger.Warning("Native file type detection engine has failed, we performing a try to load file using parsers");
        // Fallback that lets the base loader try the parsers with the original delegates.
        return LoadInner(getStream, getLoadOptions);
    }

    /// <summary>
    /// Returns the result of FileFormatDetector.IsPdf. An exception makes it return false, and the
    /// stream is rewound either way.
    /// </summary>
    internal static bool TryValidateStructure(Stream stream, ILogger logger)
    {
        FileFormatDetector reader = new FileFormatDetector();

        ReadOnlyStreamWrapper supportedFilesFinder = new ReadOnlyStreamWrapper(stream);

        logger.Trace("Starting check if file has ZIP header");
        try
        {
            return reader.IsPdf(supportedFilesFinder);
        }
        catch (Exception)
        {
            logger.Warning("Native file type detection engine has failed, we performing a try to load file using parsers");
        }
        finally
        {
            StreamExtensions.RewindIfSeekable(stream);
        }
        return false;
    }

    /// <summary>
    /// Returns the result of FileFormatDetector.IsXls2003. An exception makes it return false, and
    /// the stream is rewound either way.
    /// </summary>
    internal static bool TryValidateHeader(Stream stream, ILogger logger)
    {
        FileFormatDetector reader = new FileFormatDetector();

        ReadOnlyStreamWrapper supportedFilesFinder = new ReadOnlyStreamWrapper(stream);

        logger.Trace("Starting detection of HTML file type");
        try
        {
            return reader.IsXls2003(supportedFilesFinder);
        }
        catch (Exception)
        {
            logger.Warning("Native file type detection engine has failed, we performing a try to load file using parsers");
        }
        finally
        {
            StreamExtensions.RewindIfSeekable(stream);
        }
        return false;
    }

    /// <summary>
    /// Maps seven detected formats (MSG, MBOX, EML, EMLX, PST, OST, VCF) to their FileType. Any
    /// other format, or a detection exception, gives FileType.Unknown. Only null arguments are
    /// thrown.
    /// </summary>
    internal static FileType DetectMailFormat(Stream stream, ILogger logger)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        if (logger == null)
        {
            throw new ArgumentNullException(nameof(logger));
        }

        FileFormatDetector reader = new FileFormatDetector();

        ReadOnlyStreamWrapper supportedFilesFinder = new ReadOnlyStreamWrapper(stream);

        logger.Trace("Starting email type detection");
        try
        {
            // Passes a null password, so this check runs without any load options.
            FileFormat2 inputDocumentFormat = reader.DetectFormatWithPassword(supportedFilesFinder, null);
            if (inputDocumentFormat == FileFormat2.Msg)
            {
                return FileType.MSG;
            }
            else if (inputDocumentFormat == FileFormat2.Mbox)
            {
                return FileType.MBOX;
            }
            else if (inputDocumentFormat == FileFormat2.Eml)
            {
                return FileType.EML;
            }
            else if (inputDocumentFormat == FileFormat2.Emlx)
            {
                return FileType.EMLX;
            }
            else if (inputDocumentFormat == FileFormat2.Pst)
            {
                return FileType.PST;
            }
            else if (inputDocumentFormat == FileFormat2.Ost)
            {
                return FileType.OST;
            }
            else if (inputDocumentFormat == FileFormat2.Vcf)
            {
                return FileType.VCF;
            }

            return FileType.Unknown;
        }
        catch (Exception exception)
        {
            logger.Warning($"An exception was thrown during email file processing with message {exception.Message}");
            return FileType.Unknown;
        }
        finally
        {
            StreamExtensions.RewindIfSeekable(stream);
        }
    }
}
