/*
 * Loads an image by wrapping the stream and load options in a new OdgImage.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;

internal sealed class OdgImageLoader
	: IImageLoader
{
	public Image Load(StreamContainer stream, LoadOptions loadOptions)
	{
		return new OdgImage(stream, loadOptions);
	}
}
