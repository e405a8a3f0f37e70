/*
 * Writes the handler's loaded image to a stream as PNG with default PNG options. pageNumber is not
 * read, so every call saves the same image.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System.IO;

internal sealed class PngImageWriter : PngViewBase
{
	private readonly WebPViewHandler handler;

	private WebPViewHandler GetHandler()
	{
		return handler;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		ImageOptionsBase pngOptions = new PngOptions();
		((Image)GetHandler().Payload()).Save(output, pngOptions);
	}
}
