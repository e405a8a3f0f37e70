/*
 * Reports FileFormat.Tga, leaves format detection to the static TgaDecoder.CanLoad, and creates a
 * fresh TgaDecoder on each CreateInstance call.
 */
using SelneNo;


internal sealed class TgaLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Tga; }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        return TgaDecoder.CanLoad(stream, loadOptions);
    }

    public IImageLoader CreateInstance()
    {
        return new TgaDecoder();
    }
}
