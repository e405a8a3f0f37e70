/*
 * Rasterizes a vector image into a PaperSettings drawing tree. Default options take their page
 * size from GetPageSize, and Rasterize hands the work to a method reached by name through
 * Resources. RenderPage builds the page: a background container on the paper, a group inside it
 * holding the replayed image records, then a DrawVectorElement call with the page size, borders
 * and both bounds.
 */
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents an opendocument vector rasterizer.
/// </summary>
internal sealed class OdRasterizationHandler : VectorRasterizerBase2<VectorImage, OdRasterizationOptions>
{
    private PaperSettings paperSettings;

    private ArgbColor backgroundColor = ArgbColor.White;

    /// <summary>
    /// Initializes a new instance of the <see cref="OdRasterizationHandler"/> class.
    /// </summary>
    /// <param name="renderable">The vector image.</param>
    /// <param name="mode">The raster mode.</param>
    public OdRasterizationHandler(IRenderable renderable, RasterMode mode)
        : base(renderable as VectorImage, mode)
    {
    }

    /// <inheritdoc/>
    protected override OdRasterizationOptions CreateDefaultOptions()
    {
        var rasterizationOptions = new OdRasterizationOptions();
        {
            rasterizationOptions.PageSize = this.GetPageSize();
        }

        return rasterizationOptions;
    }

    /// <summary>
    /// Returns the PaperSettings produced by the resource-invoked method, which receives this
    /// handler, the options and the bounds in that order.
    /// </summary>
    protected override PaperSettings Rasterize(OdRasterizationOptions options, Rectangle bounds)
    {
        return (PaperSettings)Resources.GetInvoker().InvokeMethod(
             Resources.OpenResource(),
             "h`!AL1,CTj",
             new object[] { this, options, bounds });
    }

    private void RenderPage(VectorRasterizationOptions renderingOptions, Rectangle bounds)
    {
        // Requires paperSettings to be set before the call, because the background container is
        // sized from it and attached to it.
        Color background = renderingOptions.BackgroundColor;
        ShapeGroup2 container = this.BuildContainer(background.ToArgb(), this.paperSettings.GetSize());
        this.paperSettings.AddChild(container);
        var group = new ShapeGroup2();
        container.AddChild(group);

        Image sourceImage = this.image;
        // Source bounds always cover the whole image from the origin, while bounds is the target
        // area; both reach DrawVectorElement as RectangleF.
        var imageBounds = new Rectangle(0, 0, sourceImage.Width, sourceImage.Height);
        var context = new VectorRasterizationContext(renderingOptions);
        this.image.CacheData();
        context.ApplyRecords((IRenderable)this.image);
        ShapeGroup2 rendered = context.GetRasterizer().GetResult();
        group.AddChild(rendered);

        VectorRasterizer.DrawVectorElement(
            group,
            renderingOptions.PageWidth,
            renderingOptions.PageHeight,
            renderingOptions.BorderX,
            renderingOptions.BorderY,
            96f,
            (RectangleF)imageBounds,
            (RectangleF)bounds,
            this.image);
    }
}
