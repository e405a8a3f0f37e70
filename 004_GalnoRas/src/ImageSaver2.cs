/*
 * Saves the image returned by the page renderer's bjxc() to the output stream as PNG with default
 * PngOptions.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System.IO;

internal sealed class ImageSaver2 : ImageWriterBase
{
	private readonly PageRenderer4 pageRenderer;

	private PageRenderer4 GetPageRenderer()
	{
		return pageRenderer;
	}

	protected internal override void Save10(int pageNumber, Stream output)
	{
		PngOptions exportOptions = new PngOptions();
		((Image)GetPageRenderer().bjxc()).Save(output, exportOptions);
	}
}
