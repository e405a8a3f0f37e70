/*
 * Advertises JPEG support. It reports FileFormat.Jpeg and accepts only options that are
 * JpegOptions or derive from it, so null options are refused. Each CreateInstance call returns a
 * new JpegImageCreator.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Describes the JPEG image creator.
/// </summary>
internal sealed class JpegCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
	public FileFormat SupportedFormat
    {
        get { return FileFormat.Jpeg; }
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
