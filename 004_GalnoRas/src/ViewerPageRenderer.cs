/*
 * Renders one page to a response stream through the document held by the view info builder.
 */
using System.IO;

internal sealed class ViewerPageRenderer : HtmlPageRenderer2
{
    private readonly ViewInfoBuilder viewInfoBuilder;

    private ViewInfoBuilder GetViewInfoBuilder()
    {
        return this.viewInfoBuilder;
    }

    protected internal override void WritePage(int page, Stream response)
    {
        // Prepare is called on the same document right before Render, handing it the stream
        // factory, resource catalog and resource name provider.
        this.GetViewInfoBuilder().GetDocument().Prepare(this.StreamFactory(), this.resourceCatalog, this.resourceNameProvider);
        this.GetViewInfoBuilder().GetDocument().Render(page, response, this.htmlOptions.GetRenderOptions(), this.htmlOptions.RenderResponsive);
    }
}
