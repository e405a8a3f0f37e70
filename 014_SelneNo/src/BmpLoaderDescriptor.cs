/*
 * Declares BMP support. CanLoad uses only BitmapFile's check and ignores load options, and each
 * CreateInstance call returns a new BmpImageLoader.
 */
using SelneNo;

internal sealed class BmpLoaderDescriptor : IImageLoaderDescriptor
{
    public FileFormat SupportedFormat                       => FileFormat.Bmp;
    
    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        return BitmapFile.CanLoad(streamContainer);
    }

    public IImageLoader CreateInstance()
    {
        return new BmpImageLoader();
    }
}
