/*
 * Descriptor reporting JPEG 2000 support that supplies a new Jpeg2000ImageCreator. CanCreate
 * accepts only Jpeg2000Options, so null fails.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
internal sealed class Jpeg2000CreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
	public FileFormat SupportedFormat
	{
		get
		{
			return FileFormat.Jpeg2000;
		}
	}

	public bool CanCreate(ImageOptionsBase imageOptions)
	{
		return imageOptions is Jpeg2000Options;
	}

	public IImageCreator CreateInstance()
	{
		return new Jpeg2000ImageCreator();
	}
}
