/*
 * Writes single pages as JPEG images. One options object is created on first use and reused, and
 * only its page offset changes between calls.
 */
using System.IO;
using GalnoRas.Viewer.Drawing;

internal sealed class ImageFrameWriter : JpgViewBase
{
    private RenderOptions2 renderOptions;
    private readonly ViewInfoBuilder viewInfoBuilder;

    private ViewInfoBuilder GetViewInfoBuilder()
    {
        return this.viewInfoBuilder;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        RenderOptions2 options = this.GetRenderOptions(pageNumber);
        this.GetViewInfoBuilder().GetDocument().Render(stream, options);
    }

    /// <summary>
    /// Pages are 1-based and the offset is 0-based, so page 3 renders with Offset(2) and Count(1).
    /// Because the options are shared, each call overwrites the offset set by the previous one.
    /// </summary>
    private RenderOptions2 GetRenderOptions(int pageNumber)
    {
        if (this.renderOptions == null)
        {
            this.renderOptions = this.GetViewInfoBuilder().CreateViewOptions();
            this.renderOptions.ImageFormat(Image2DFormat.Jpeg);
            this.renderOptions.Quality(RenderSettings3.Quality);
            this.renderOptions.Count(1);
        }

        this.renderOptions.Offset(pageNumber - 1);
        return this.renderOptions;
    }
}
