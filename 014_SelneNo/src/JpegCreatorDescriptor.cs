/*
 * Describes JPEG creation: only JpegOptions are accepted, and every CreateInstance call returns a
 * new JpegImageCreator.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class JpegCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Jpeg;
        }
    }

    public bool CanCreate(ImageOptionsBase options)
    {
        return options is JpegOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new JpegImageCreator();
    }
}
