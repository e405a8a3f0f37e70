/*
 * Accepts only GifOptions, including subclasses, and returns a new GifImageCreator on every
 * CreateInstance call.
 */
using Aspose.PSD;
using Aspose.PSD.ImageLoadOptions;
using Aspose.PSD.ImageOptions;

// Implementation of creator
internal sealed class GifCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
	public GifCreatorDescriptor()
	{
	}

	public FileFormat SupportedFormat 
	{ 
		get
		{
			return FileFormat.Gif;
		}
	}
	
	public bool CanCreate(ImageOptionsBase options)
	{
		// A null options argument gives false, because is fails on null.
		return options is GifOptions;
	}
	
	public IImageCreator CreateInstance()
	{
		return new GifImageCreator();
	}
}
