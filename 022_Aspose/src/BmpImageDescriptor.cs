/*
 * Describes BMP support to the image creation mechanism. It reports FileFormat.Bmp, accepts only
 * options that are ImageOptions.BmpOptions or derived from it, and returns a new BmpImageCreator
 * on each CreateInstance call.
 */
using Aspose.PSD;

///<Summary>Represents BMP image file descriptor.</Summary>
internal sealed class BmpImageDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public BmpImageDescriptor()
    {
    }

    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Bmp;
        }
    }

    public bool CanCreate(ImageOptionsBase options)
    {
        return options is ImageOptions.BmpOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new BmpImageCreator();
    }
}
