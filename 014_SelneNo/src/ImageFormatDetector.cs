/// <summary>
/// Identifies a stream's image format by letting a fixed, ordered list of header checkers test it,
/// then asks the loaders registry for a loader of the first format that matched. The list is built
/// once in the static constructor, and its order decides which format wins. The per-format checks
/// pick the checker whose SupportedFormat matches and run only that one.
/// </summary>
internal static class ImageFormatDetector
{
    private static readonly System.Collections.Generic.List<ImageFormatDescriptor> formatDescriptors;

    static ImageFormatDetector()
    {
        formatDescriptors = new System.Collections.Generic.List<ImageFormatDescriptor>
        {
            new CmxFormatDetector(),
            new CdrFormatHelper()
        };
    }

    public static SelneNo.IImageLoaderDescriptor DetectDescriptor(System.IO.Stream stream)
    {
        ImageFormatDescriptor descriptor;
        SelneNo.FileFormat? format;
        format = default(SelneNo.FileFormat?);
        // Saved so each rejected candidate rewinds the stream before the next one reads.
        long startPosition = stream.Position;
        foreach (ImageFormatDescriptor candidate in formatDescriptors)
        {
            descriptor = candidate;
            if (descriptor.IsValidHeader(stream))
            {
                format = new SelneNo.FileFormat?(descriptor.SupportedFormat);
                break;
            }
            // Reached only on a mismatch; after a match the loop breaks without seeking.
            stream.Seek(startPosition, System.IO.SeekOrigin.Begin);
        }
        if (!format.HasValue)
        {
            // No checker accepted the header.
            return null;
        }
        return SelneNo.ImageLoadersRegistry.GetFirstSupportedDescriptorByFileFormat(format.Value);
    }

    public static bool IsCmx(System.IO.Stream stream)
    {
        return IsFormat(stream, SelneNo.FileFormat.Cmx);
    }

    public static bool IsCdr(System.IO.Stream stream)
    {
        return IsFormat(stream, SelneNo.FileFormat.Cdr);
    }

    private static bool IsFormat(System.IO.Stream stream, SelneNo.FileFormat format)
    {
        FormatMatcher matcher;
        matcher = new FormatMatcher();
        matcher.Format = format;
        // Find yields null when no descriptor has this format, so false is returned without
        // reading the stream.
        ImageFormatDescriptor descriptor = formatDescriptors.Find(new System.Predicate<ImageFormatDescriptor>(matcher.MatchesFormat));
        return descriptor != null && descriptor.IsValidHeader(stream);
    }

    private sealed class FormatMatcher
    {
        public SelneNo.FileFormat Format;

        internal bool MatchesFormat(ImageFormatDescriptor descriptor)
        {
            return descriptor.SupportedFormat == Format;
        }
    }
}
