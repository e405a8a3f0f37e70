/*
 * Registers the Cdr format: CanLoad checks the raw stream with FormatDetector.IsCdr, ignoring the
 * load options, and CreateInstance returns a new CdrImageLoader on each call.
 */
using SelneNo;

internal sealed class CdrImageFormatFactory : ImageFormatBase
{
	public CdrImageFormatFactory()
	{
	}

    public override FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Cdr;
        }
    }

    public override bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        return FormatDetector.IsCdr(stream.Stream);
    }

	public override IImageLoader CreateInstance()
	{
		return new CdrImageLoader();
	}
}
