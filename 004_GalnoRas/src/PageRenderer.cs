/*
 * Renders one page of a document to a stream as a PNG, using view options rebuilt on each call
 * from the shared view info builder.
 */
using System.IO;
using GalnoRas.Viewer.Drawing;
internal sealed class PageRenderer : ImageWriterBase
{
    private readonly ViewInfoBuilder2 viewInfoBuilder;
    private ViewInfoBuilder2 GetViewInfoBuilder()
    {
        ViewInfoBuilder2 builder = this.viewInfoBuilder;
        return builder;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        RenderOptions2 renderOptions = GetRenderOptions(pageNumber);
        GetViewInfoBuilder().GetDocument().Render(stream, renderOptions);
    }

    private RenderOptions2 GetRenderOptions(int pageNumber)
    {
        RenderOptions2 renderOptions = GetViewInfoBuilder().BuildViewOptions();
        renderOptions.ImageFormat(Image2DFormat.Png);
        renderOptions.Count(1);
        // Page numbers are one-based while the offset is zero-based, so page 3 maps to offset 2,
        // and a count of 1 limits output to that page.
        renderOptions.Offset(pageNumber - 1);
        return renderOptions;
    }
}
