/// <summary>
/// Picks a text encoding for a stream or file by calling ZenbeMex.FileFormatUtil.DetectFileFormat
/// and reading the Encoding of its result. DetectEncoding starts from the encoding in the load
/// options and tries detection only when the options ask for it. It logs whether the detected or
/// the default encoding is used. The other two methods do no logging and return null when detection
/// yields no encoding or reports a corrupted file. Only FileCorruptedException is caught, so any
/// other failure from detection reaches the caller.
/// </summary>
internal static class EncodingDetector2
{
    internal static System.Text.Encoding DetectEncoding(System.IO.Stream stream, GalnoRas.Viewer.Options.LoadOptions options, GalnoRas.Viewer.Logging.ILogger logger)
    {
        ZenbeMex.FileFormatInfo formatInfo = default;
        System.Text.Encoding encoding = options.Encoding;
        // When detection is off, the stream is not touched and options.Encoding is returned as
        // given.
        if (options.DetectEncoding)
        {
            try
            {
                StreamHelpers2.RewindIfSeekable(stream);
                formatInfo = ZenbeMex.FileFormatUtil.DetectFileFormat(stream);
                if (formatInfo.Encoding != null)
                {
                    encoding = formatInfo.Encoding;
                    logger.Trace("Detected " + encoding.EncodingName + " encoding.");
                }
                else
                {
                    logger.Warning("Failed to detect encoding. Using default " + encoding.EncodingName + " encoding.");
                }
            }
            catch (ZenbeMex.FileCorruptedException)
            {
                // A corrupted file is not treated as an error here: the caller still gets the
                // default encoding, with a warning logged.
                logger.Warning("Failed to detect encoding. File may be corrupted. Using default " + encoding.EncodingName
                          + " encoding.");
            }
        }

        return encoding;
    }

    internal static System.Text.Encoding DetectStreamEncoding(System.IO.Stream stream)
    {
        System.Text.Encoding result = default;
        try
        {
            StreamHelpers2.RewindIfSeekable(stream);
            System.Text.Encoding detected = ZenbeMex.FileFormatUtil.DetectFileFormat(stream).Encoding;
            result = detected;
        }
        catch (ZenbeMex.FileCorruptedException)
        {
            System.Text.Encoding none = null;
            result = none;
        }

        return result;
    }

    internal static System.Text.Encoding DetectFileEncoding(string path)
    {
        System.Text.Encoding result = default;
        try
        {
            System.Text.Encoding detected = ZenbeMex.FileFormatUtil.DetectFileFormat(path).Encoding;
            result = detected;
        }
        catch (ZenbeMex.FileCorruptedException)
        {
            System.Text.Encoding none = null;
            result = none;
        }

        return result;
    }
}
