/*
 * Renders one page to a stream through the text view renderer. It first pushes the resource mode
 * and resource collections into the renderer so the page render uses them, then renders with the
 * HTML settings and the responsive flag.
 */
using System.IO;

internal sealed class ResponsiveRenderer : HtmlResourceViewBase
{
    private readonly TextViewRenderer renderer;
    private TextViewRenderer GetRenderer() => this.renderer;

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        this.GetRenderer().Payload().SetResources(this.GetResourceMode(), resources, resourceUrls);
        this.GetRenderer().Payload().RenderPage(pageNumber, output, htmlOptions.GetSettings(), htmlOptions.RenderResponsive);
    }
}
