/*
 * Registers Otg support: CanLoad returns the result of OdDocumentLoader.TryLoad on the container's
 * stream as Otg, and CreateInstance returns a new ImageLoader2 on each call.
 */
using SelneNo;

internal sealed class ImageLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
	public ImageLoaderDescriptor()
	{
	}

	public FileFormat SupportedFormat => FileFormat.Otg;

	public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
	{
		return OdDocumentLoader.TryLoad(streamContainer.Stream, FileFormat.Otg, null, loadOptions);
	}

	public IImageLoader CreateInstance()
	{
		return new ImageLoader2();
	}
}
