/*
 * Lets the loader registry handle GIF: CanLoad accepts a stream when GifHeader.Read returns a
 * header, and CreateInstance hands back a new GifImageLoader2.
 */
using Aspose.PSD;

internal sealed class GifImageDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public GifImageDescriptor()
    {
    }

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Gif; }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        return GifHeader.Read(stream, true) != null;
    }

    public IImageLoader CreateInstance()
    {
        return new GifImageLoader2();
    }
}
