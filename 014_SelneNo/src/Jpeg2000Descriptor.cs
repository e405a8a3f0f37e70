/*
 * Accepts only Jpeg2000Options for the Jpeg2000 format and returns a new Jpeg2000ImageCreator on
 * each CreateInstance call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class Jpeg2000Descriptor : IImageCreatorDescriptor, IImageDescriptor
{
	public FileFormat SupportedFormat => FileFormat.Jpeg2000;

	public bool CanCreate(ImageOptionsBase options)
	{
		return options is Jpeg2000Options;
	}

	public IImageCreator CreateInstance()
	{
		return new Jpeg2000ImageCreator();
	}
}
