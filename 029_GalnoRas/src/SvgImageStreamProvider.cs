/*
 * Produces a page stream by saving the image handler's payload as SVG into a new memory stream,
 * using the handler's rasterisation options and a font store callback that is switched on unless
 * HtmlOptions excludes fonts.
 */
using SelneNo.ImageOptions;
using IO = System.IO;

internal sealed class SvgImageStreamProvider : SvgPageRenderer3
{
	private readonly ImageDocumentHandler imageHandler;

	protected override bool ShouldCleanPattern()
	{
		return false;
	}

	private ImageDocumentHandler GetImageHandler()
	{
		return imageHandler;
	}

	protected override IO.Stream OpenPageStream(int pageNumber)
	{
		IO.MemoryStream memoryStream = new IO.MemoryStream();
		SvgOptions svgOptions = CreateSvgOptions();
		GetImageHandler().Payload().Save(memoryStream, svgOptions);
		return memoryStream;
	}

	private SvgOptions CreateSvgOptions()
	{
		SvgOptions svgOptions = new SvgOptions();
		svgOptions.VectorRasterizationOptions = GetImageHandler().CreateRasterizationOptions();
		SvgFontStoreCallback fontStoreCallback = new SvgFontStoreCallback();
		// Font storing is the inverse of the ExcludeFonts setting.
		fontStoreCallback.SetFontStoreEnabled(!HtmlOptions.ExcludeFonts);
		svgOptions.Callback = fontStoreCallback;
		return svgOptions;
	}
}
