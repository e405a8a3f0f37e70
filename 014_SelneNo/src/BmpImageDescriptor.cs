/*
 * Advertises the BMP format and creates a BmpImageCreator, accepting only options that are
 * BmpOptions.
 */
using SelneNo;
using SelneNo.ImageOptions;
internal sealed class BmpImageDescriptor : SelneNo.IImageCreatorDescriptor, SelneNo.IImageDescriptor
{
public FileFormat SupportedFormat
{
get
{
return FileFormat.Bmp;
}
}
public bool CanCreate(ImageOptionsBase a)
{
return a is BmpOptions;
}
public IImageCreator CreateInstance()
{
return new BmpImageCreator();
}
}
