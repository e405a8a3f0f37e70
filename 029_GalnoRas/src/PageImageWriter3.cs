/*
 * Renders single pages to a stream as JPEG through the handler's session. The render options come
 * from the handler's BuildQuery on first use and are then reused, with only the page index changed
 * on each call.
 */
using System.IO;
using GalnoRas.Viewer.Drawing;

internal sealed class PageImageWriter3 : JpgViewHandlerBase
{
    private RenderOptions2 renderOptions;
    private readonly MboxViewHandler handler;

    private MboxViewHandler GetHandler() => this.handler;

    protected internal override void WritePageStream(int a, Stream x)
    {
        RenderOptions2 y = this.GetRenderOptions(a);
        this.GetHandler().Session().Render(x, y);
    }

    private RenderOptions2 GetRenderOptions(int a)
    {
        // Format and the value taken from options.Quality are set only when the options are first
        // built; later calls keep them.
        if (this.renderOptions == null)
        {
            this.renderOptions = this.GetHandler().BuildQuery();
            this.renderOptions.SetOutputFormat(Image2DFormat.Jpeg);
            this.renderOptions.SetRotation(this.options.Quality);
        }

        // Page numbers arrive 1-based and the options take a 0-based index, so page 1 becomes
        // index 0.
        this.renderOptions.SetPageIndex(a - 1);
        return this.renderOptions;
    }
}
