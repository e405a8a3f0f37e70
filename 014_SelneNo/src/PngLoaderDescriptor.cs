/*
 * CanLoad accepts a stream only when PngImageLoader finds a PNG signature, ignoring the load
 * options; each CreateInstance call returns a new loader.
 */
using SelneNo;


internal sealed class PngLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public PngLoaderDescriptor()
    {
    }


    public FileFormat SupportedFormat => FileFormat.Png;


    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        return PngImageLoader.IsPngSignature(stream);
    }


    public IImageLoader CreateInstance()
    {
        return new PngImageLoader();
    }
} //end class PngLoaderDescriptor
