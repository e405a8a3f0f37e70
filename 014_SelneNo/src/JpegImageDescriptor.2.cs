/*
 * Describes the JPEG creator: it reports FileFormat.Jpeg, accepts only option objects that are
 * JpegOptions, and hands out a new JpegImageCreator on each CreateInstance call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class JpegImageDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Jpeg; }
    }

    public bool CanCreate(ImageOptionsBase objectsToCreate)
    {
        return objectsToCreate is JpegOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new JpegImageCreator();
    }
}
