/*
 * Writes a page as PNG with alpha and the highest zlib compression level, 9. The page index is not
 * used, and every call saves the handler's image.
 */
using System.IO;
using Aspose.PSD.FileFormats.Png;
using Aspose.PSD.ImageOptions;

internal sealed class PngExporter : PngViewBase
{
	private readonly PsdViewHandler handler;

	protected internal override void WritePageStream(int pageIndex, Stream targetStream)
	{
		PngOptions pngOptions = new PngOptions();
		pngOptions.ColorType = PngColorType.TruecolorWithAlpha;
		pngOptions.CompressionLevel = 9;
		this.GetHandler().SaveImage(targetStream, pngOptions);
	}

	private PsdViewHandler GetHandler()
	{
		return this.handler;
	}
}
