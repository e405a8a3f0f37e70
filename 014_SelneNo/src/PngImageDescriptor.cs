/*
 * Describes PNG loading: CanLoad ignores the options and accepts a stream only when PngLoader
 * finds the signature; each CreateInstance returns a new PngLoader.
 */
using SelneNo;

internal sealed class PngImageDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Png; }
    }

    public bool CanLoad( StreamContainer stream, LoadOptions options )
    {
        return PngLoader.IsPngSignature( stream );
    }

    public IImageLoader CreateInstance()
    {
        return new PngLoader();
    }
}
