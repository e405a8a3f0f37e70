/*
 * Accepts only PngOptions and returns a new PngImageCreator from each CreateInstance call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PngCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
	{
		get
		{
			return FileFormat.Png;
		}
	}

    public bool CanCreate(ImageOptionsBase options)
	{
		return options is PngOptions;
	}

	public IImageCreator CreateInstance()
	{
        return new PngImageCreator();
	}
}
