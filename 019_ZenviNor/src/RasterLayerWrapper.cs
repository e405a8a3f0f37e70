using ZenviNor;

/// <summary>
/// A raster layer has features of raster representation and structure of the layer
/// </summary>
internal sealed class RasterLayerWrapper : IBoundsHandler, IRegionRenderer
{
    /// <summary>
    /// The cached handle
    /// </summary>
    private ToleranceValue cachedHandle;

    /// <summary>
    /// The raster image
    /// </summary>
    private IBoundsHandler raster;

    /// <summary>
    /// The raster object options
    /// </summary>
    private EntityAppearance appearance;

    /// <summary>
    /// The current image
    /// </summary>
    private DrawingState7 state;

    /// <summary>
    /// The width of the raster image
    /// </summary>
    private int width;

    /// <summary>
    /// The height of the raster image
    /// </summary>
    private int height;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterLayerWrapper" /> class.
    /// </summary>
    /// <param name="image">An image object</param>
    /// <param name="rasterObjectOptions">The raster image options</param>
    public RasterLayerWrapper(DrawingState7 image, EntityAppearance rasterObjectOptions)
    {
        this.appearance = rasterObjectOptions;
        this.state = image;
        // Size and raster are derived from the image at once, so width and height are valid right
        // after construction.
        Rescale();
    }

    /// <summary>
    /// Gets the width, in pixels, of the raster image encapsulated by this layer.
    /// </summary>
    public int GetWidth()
    {
        return this.width;
    }

    private void SetWidth(int value)
    {
        this.width = value;
    }

    /// <summary>
    /// Gets the height, in pixels, of the raster image encapsulated by this layer.
    /// </summary>
    public int GetHeight()
    {
        return this.height;
    }

    private void SetHeight(int value)
    {
        this.height = value;
    }

    /// <summary>
    /// Throws when the raster is not a RasterCanvas instead of returning null.
    /// </summary>
    internal RasterCanvas GetRasterTarget()
    {
        if (this.raster is RasterCanvas canvas)
        {
            return canvas;
        }

        throw new ImageStateException(ResourceStrings2.GetString(-923770124));
    }

    internal ToleranceValue GetCachedHandle()
    {
        return this.cachedHandle;
    }

    internal void SetCachedHandle(ToleranceValue image)
    {
        this.cachedHandle = image;
    }

    public bool GetIsEmpty()
    {
        return this.raster.GetIsEmpty();
    }

    public RenderOptions6 GetRegion()
    {
        return this.raster.GetRegion();
    }

    public void Draw(Rectangle soucreRectangle, IRegionFiller imageAction)
    {
        this.raster.Draw(soucreRectangle, imageAction);
    }

    public void Render(Rectangle soucreRectangle, RenderOptions6 options, IRenderOptions2 renderOptions)
    {
        this.raster.Render(soucreRectangle, options, renderOptions);
    }

    public void Commit(RenderSettings2 settings)
    {
        RenderSettings11 targetSettings = settings as RenderSettings11;
        // The view is exported afresh on every commit, from a clone of the image, so the state
        // itself is left unchanged.
        DrawingHelper.WriteToTarget(CreateView(), GetRasterTarget(), targetSettings);
    }

    /// <summary>
    /// Recreates the raster image in the current size.
    /// </summary>
    private void Rescale()
    {
        Size size = DrawingHelper.GetCanvasSize(this.state);
        // Falls back to the exported view when either canvas side is 0, taking its rounded scale
        // and offset as width and height.
        if (size.Width == 0 || size.Height == 0)
        {
            var view = CreateView();
            size = new Size(view.GetRoundedScale(), view.GetRoundedOffset());
        }

        SetWidth(size.Width);
        SetHeight(size.Height);

        // Every rescale replaces the raster with a new blank image, so content drawn earlier is
        // dropped.
        this.raster = new PngImage(size.Width, size.Height);
    }

    public ToleranceValue CreateView()
    {
        SizedAppearance imageOptions;
        imageOptions = this.appearance as SizedAppearance;
        // Options without a page size give 0 by 0.
        int w = imageOptions?.GetPageWidth() ?? 0;
        int h = imageOptions?.GetPageHeight() ?? 0;
        return DrawingHelper.ExportImage(this.state.Clone(), w, h);
    }

    public void SetBounds(int x, int y, int width, int height)
    {
        // The raster is rebuilt after every bounds change so its size follows the scaled image.
        DrawingHelper.SetScaledSize(this.state, x, y, width, height);
        Rescale();
    }
}
