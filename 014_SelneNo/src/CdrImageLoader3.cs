/*
 * Registers a loader for the Cdr format: CanLoad checks the stream content and ignores the load
 * options, and CreateInstance returns a new CdrImageLoader2 to do the reading.
 */
using SelneNo;

internal sealed class CdrImageLoader3 : StreamImageLoader
{
    public override FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Cdr;
        }
    }

    public override bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        return ImageFormatDetector.IsCdr(streamContainer.Stream);
    }

    public override IImageLoader CreateInstance()
    {
        return new CdrImageLoader2();
    }
}
