/*
 * Describes BMP image creation: it accepts only BmpOptions and returns a new BmpImageCreator on
 * each CreateInstance call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class BmpCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public BmpCreatorDescriptor()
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
        return options is BmpOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new BmpImageCreator();
    }
}
