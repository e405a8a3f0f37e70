/*
 * Writes one page as HTML by passing the page number and output stream to the page builder from
 * the view info builder. Resource embedding and responsive rendering come from ConversionOptions.
 */
using System.IO;

internal sealed class PageRenderer5 : HtmlViewerBase
{
    private readonly ViewInfoBuilder2 viewInfoBuilder;

    private ViewInfoBuilder2 GetViewInfoBuilder()
    {
        return this.viewInfoBuilder;
    }

    protected internal override void WritePage(int pageNumber, Stream output)
    {
        PageBuilder2 builder = this.GetViewInfoBuilder().GetDocument();
        builder.WritePage(pageNumber, output, ConversionOptions.GetEmbedResources(), ConversionOptions.RenderResponsive);
    }
}
