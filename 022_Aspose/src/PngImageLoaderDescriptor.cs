/*
 * Claims PNG loading whenever PsdImageLoader3.IsPng accepts the stream, ignoring the load options.
 * Each call returns a new PsdImageLoader3.
 */
using Aspose.PSD;

internal sealed class PngImageLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Png; }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        bool result = PsdImageLoader3.IsPng(stream);
        return result;
    }

    public IImageLoader CreateInstance()
    {
        return new PsdImageLoader3();
    }
}
