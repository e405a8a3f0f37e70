/*
 * Renders document pages to a stream as PNG images through the view builder's renderer. One render
 * options object is created on first use and then reused across calls, with only its page offset
 * changed each time.
 */
using System.IO;

internal sealed class CodeHandler : ImageWriterBase
{
    private RenderOptions2 renderOptions;
    private readonly ViewInfoBuilder viewInfoBuilder;

    private ViewInfoBuilder Builder()
    {
        return viewInfoBuilder;
    }

    protected internal override void WritePage(int pageIndex, Stream stream)
    {
        RenderOptions2 options = GetRenderOptions(pageIndex);
        Builder().GetRenderer().Render(stream, options);
    }

    private RenderOptions2 GetRenderOptions(int pageIndex)
    {
        if (renderOptions == null)
        {
            renderOptions = Builder().CreateViewOptions();
            renderOptions.ImageFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Png);
        }

        // pageIndex is 1-based: page 1 renders with offset 0.
        renderOptions.Offset(pageIndex - 1);
        return renderOptions;
    }
}
