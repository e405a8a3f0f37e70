/*
 * Lets BigTiff loading be chosen: CanLoad accepts any stream that TiffHeaderCodec recognizes as a
 * TIFF header, and CreateInstance returns a new BigTiffLoader per call.
 */
using SelneNo;

internal sealed class BigTiffDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
	public FileFormat SupportedFormat
	{
		get
		{
			return FileFormat.BigTiff;
		}
	}

	public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
	{
		return TiffHeaderCodec.IsTiffHeader(streamContainer);
	}

	public IImageLoader CreateInstance()
	{
		return new BigTiffLoader();
	}
}
