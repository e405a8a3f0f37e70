/*
 * Builds an OtgImage from the stream container and load options.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;

internal sealed class ImageLoader2 : IImageLoader
{
	public ImageLoader2()
	{
	}

	public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
	{
		return new OtgImage(streamContainer, loadOptions);
	}
}
