using System;
using GalnoRas.Viewer.Results;

#region Type

/// <summary>
/// Renders drawing pages to images. One options object is created lazily and then reused across
/// calls.
/// </summary>
internal sealed class DrawingImageExporter : ImageExporterBase
{
    #region Fields

    private RenderOptions2 renderOptions;
    private readonly ViewInfoBuilder viewInfoBuilder;

    #endregion

    #region Method

    /// <summary>
    /// Gets the render options for the given pages.
    /// </summary>
    /// <param name="pageNumbers"></param>
    /// <returns></returns>
    private RenderOptions2 GetRenderOptions(int[] pageNumbers)
    {
        // Options are created and set to PNG only once. Later calls keep that format and change
        // only the page list.
        if (this.renderOptions == null)
        {
            this.renderOptions = this.GetViewInfoBuilder().CreateViewOptions();
            this.renderOptions.ImageFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Png);
        }
        // Runs on every call, so the shared options always carry the pages of the latest request.
        this.renderOptions.PageNumbers(pageNumbers);
        return this.renderOptions;
    }
    
    #endregion

    #region Property

    private ViewInfoBuilder GetViewInfoBuilder()
    {
        return this.viewInfoBuilder;
    }
    
    #endregion
    #region Methods

    /// <summary>Writes the image of the given pages.</summary>
    /// <param name="pageNumbers">The page numbers.</param>
    /// <param name="outputStream">The output stream.</param>
    protected internal override void WriteImage(int[] pageNumbers, System.IO.Stream outputStream)
    {
        RenderOptions2 imageOptions = this.GetRenderOptions(pageNumbers);
        // Passes the options returned above, so the page list set there is what gets written to
        // the stream.
        this.GetViewInfoBuilder().GetDocument().rxh(outputStream, imageOptions);
    }

    #endregion
}

#endregion
