/*
 * Saves one page of a multipage raster image as JPEG, using the quality from the inherited options
 * converted to int.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System.IO;

internal sealed class JpegPageWriter : JpgViewHandlerBase
{
	private readonly DjvuImageHandler imageHandler;

	private DjvuImageHandler ImageHandler
	{
		get { return imageHandler; }
	}

	/// <summary>
	/// Page numbers are one-based: page 1 is saved from Pages[0].
	/// </summary>
	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		var jpegOptions = new JpegOptions();
		jpegOptions.Quality = (int)options.Quality;
		((RasterCachedMultipageImage)ImageHandler.Payload()).Pages[pageNumber - 1].Save(stream, jpegOptions);
	}
}
