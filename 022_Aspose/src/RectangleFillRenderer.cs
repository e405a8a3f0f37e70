using Aspose.PSD.Extensions;

/// <summary>
/// Fills a rectangle with a brush.
/// </summary>
internal sealed class RectangleFillRenderer : BrushItem
{
    #region Fields
    private Aspose.PSD.RectangleF bounds;
    #endregion

    #region Instance Methods

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    public Aspose.PSD.RectangleF GetBounds()
    {
        return this.bounds;
    }

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    public void SetBounds(Aspose.PSD.RectangleF value)
    {
        this.bounds = value;
    }

    protected override void iso(Aspose.PSD.RasterImage graphicsContainer, System.Drawing.Bitmap bmp, System.Drawing.Graphics graph, System.Drawing.Brush filler)
    {
        graph.FillRectangle(filler, this.bounds.ToGdiRectangle());
    }
    #endregion
}
