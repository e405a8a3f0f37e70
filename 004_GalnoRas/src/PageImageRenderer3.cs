/*
 * Renders a page by passing its number, the output stream, the render options and the responsive
 * flag to the view info builder's document surface.
 */
using System.IO;

internal sealed class PageImageRenderer3 : HtmlViewerBase
{
	private readonly ViewInfoBuilder viewInfoBuilder;

	private ViewInfoBuilder GetViewInfoBuilder()
	{
		return viewInfoBuilder;
	}

	protected internal override void WritePage(int pageNumber, Stream output)
	{
		RenderSurface surface = GetViewInfoBuilder().GetDocument();
		surface.RenderPage(pageNumber, output, ConversionOptions.GetRenderOptions(), ConversionOptions.RenderResponsive);
	}
}
