/*
 * Picks an image loader descriptor for a stream. It asks each known detector, CMX first and then
 * CDR, whether it can decode the stream, and looks up the registered descriptor for the first
 * format that matches.
 */
using System.Collections.Generic;
using System.IO;

using SelneNo;

internal abstract class FormatDetector
{
    private static readonly List<ImageLoaderDescriptorBase> detectors = new List<ImageLoaderDescriptorBase>
    {
        new CmxFormatDetector(),
        new CdrImageFormat()
    };

    public static IImageLoaderDescriptor DetectDescriptor(Stream stream)
    {
        FileFormat? format = null;
        long position = stream.Position;
        foreach (var detector in detectors)
        {
            if (detector.CanDecodeStream(stream))
            {
                format = detector.SupportedFormat;
                break;
            }
            // Each failed check rewinds to the entry position so the next detector reads the same
            // bytes. After a match, and in Supports, the stream is left wherever CanDecodeStream
            // left it.
            stream.Seek(position, SeekOrigin.Begin);
        }

        if (!format.HasValue)
        {
            return null;
        }

        return ImageLoadersRegistry.GetFirstSupportedDescriptorByFileFormat(format.Value);
    }

    public static bool IsCmx(Stream stream)
    {
        return Supports(stream, FileFormat.Cmx);
    }

    public static bool IsCdr(Stream stream)
    {
        return Supports(stream, FileFormat.Cdr);
    }

    private static bool Supports(Stream stream, FileFormat format)
    {
        var detector = detectors.Find(d => d.SupportedFormat == format);
        return detector != null && detector.CanDecodeStream(stream);
    }
}
