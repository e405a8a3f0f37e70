/*
 * Writes one document page as a JPEG image. WritePage builds render options for a single page and
 * saves the builder's document into the caller's stream with those options.
 */
using System;
using System.IO;

internal sealed class JpegPageExporter : JpgViewBase
{
    private readonly ViewInfoBuilder2 viewInfoBuilder;

    private ViewInfoBuilder2 GetViewInfoBuilder()
    {
        return viewInfoBuilder;
    }

    protected internal override void WritePage(int index, Stream outputStream)
    {
        // The options are built again on every call, so settings from one page do not carry over
        // to the next.
        RenderOptions2 options = CreateRenderOptions(index);
        GetViewInfoBuilder().GetDocument().Save(outputStream, options);
    }

    /// <summary>
    /// Page numbers are 1-based. Only one page is rendered, and the offset is pageNumber minus one,
    /// so page 1 gives offset 0 and page 5 gives offset 4.
    /// </summary>
    private RenderOptions2 CreateRenderOptions(int pageNumber)
    {
        RenderOptions2 options = GetViewInfoBuilder().BuildViewOptions();
        options.ImageFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg);
        // Quality comes from the inherited viewOptions and is not checked here.
        options.Quality(viewOptions.Quality);
        options.Count(1);
        options.Offset(pageNumber - 1);
        return options;
    }
}
