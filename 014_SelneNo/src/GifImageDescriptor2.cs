/*
 * Reports the GIF format, accepts only GifOptions as creation options, and returns a new
 * GifImageCreator on each CreateInstance call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class GifImageDescriptor2 : IImageCreatorDescriptor, IImageDescriptor
{
public FileFormat SupportedFormat
{
get
{
return FileFormat.Gif;
}
}

public bool CanCreate(ImageOptionsBase createOptions)
{
return createOptions is GifOptions;
}

public IImageCreator CreateInstance()
{
return new GifImageCreator();
}
}
