/*
 * Rasterizes a WmfImage into a PaperSettings container, and offers static helpers that draw a WMF
 * image into a BitmapRenderer canvas through WmfRasterizer2. Drawing works by building a renderer,
 * letting WmfRasterizer2.Prepare fill it, then taking its root canvas. RasterizeCore nests that
 * canvas in a background container and a main group inside graphics. It then has
 * VectorRasterizer.DrawVectorElement place the canvas by page size, borders and the normalized
 * image and target bounds.
 */
using SelneNo;
using SelneNo.FileFormats.Wmf;
using SelneNo.ImageOptions;

/// <summary>
/// Exposes the basic instruments to rasterize Wmf images onto the <see cref="PaperSettings"/> graphics object.
/// </summary>
internal sealed class WmfRasterizer : VectorRasterizerBase2<WmfImage, WmfRasterizationOptions>
{
    private PaperSettings graphics;

    private ArgbColor backgroundColor = ArgbColor.White;

    public WmfRasterizer(WmfImage image, RasterMode options) : base(image, options)
    {
    }

    /// <summary>
    /// Creates the default options
    /// </summary>
    /// <returns>Result options</returns>
    protected override WmfRasterizationOptions CreateDefaultOptions()
    {
        var result = new WmfRasterizationOptions();
        result.PageSize = GetPageSize();
        return result;
    }

    /// <summary>
    /// Gets current graphics object.
    /// </summary>
    /// <returns>Current graphics</returns>
    public PaperSettings GetRenderer()
    {
        return graphics;
    }

    /// <summary>
    /// Gets current image.
    /// </summary>
    /// <returns>Current image</returns>
    public WmfImage GetImage()
    {
        return image;
    }

    public static void RenderTo(CompositeNode parent, WmfImage image, StreamContainer streamContainer, WmfRenderMode renderMode)
    {
        var canvas = Render(image, streamContainer, renderMode);
        // Only the root canvas is attached to parent; the renderer that produced it is not kept.
        parent.AddChild(canvas.GetRootCanvas());
    }
    
    public static VectorCanvasBase Render(WmfImage image, StreamContainer streamContainer, WmfRenderMode renderMode)
    {
        // This path always uses fresh VectorRasterizationOptions, so no caller options reach the
        // renderer.
        var renderer = new BitmapRenderer(image.Header, new VectorRasterizationOptions());
        var rasterizer = new WmfRasterizer2(image, renderer, renderMode);
        rasterizer.Prepare();

        return renderer;
    }

    /// <summary>
    /// Rasterizes the image through a graphics container.
    /// </summary>
    /// <param name="options">The rasterization options.</param>
    /// <param name="boundsRectangle">The bounds rectangle.</param>
    /// <returns>The container, containing the image rasterization.</returns>
    protected override PaperSettings Rasterize(WmfRasterizationOptions options, Rectangle boundsRectangle)
    {
        var arguments = new object[] { this, options, boundsRectangle };
        // The call goes through the Resources invoker with this rasterizer, the options and the
        // bounds as arguments, and its result is cast to PaperSettings.
        var container = (PaperSettings)Resources.GetInvoker().Invoke(Resources.OpenResource(), "Q8LKV1,CV$", arguments);
        return container;
    }

    private void RasterizeCore(MetafileRasterizationOptions options, Rectangle boundsRectangle)
    {
        var canvasSize = options.PageSize;

        // The outer container carries the background colour over the full size of graphics, and
        // mainContainer inside it receives the drawing.
        var outerContainer = BuildContainer(options.BackgroundColor.ToArgb(), graphics.GetSize());
        graphics.AddChild(outerContainer);
        var mainContainer = new ShapeGroup2();
        outerContainer.AddChild(mainContainer);

        var drawingRect = (RectangleF)GetImage().Header.SpecialHeader.ShiftNormalize((RectangleF)GetImage().Bounds);
        // Without the special header, the rectangle starts at the frame origin and takes the sign
        // of each frame dimension. For example, a frame width of -200 with a normalized width of
        // 150 gives -150.
        if (!GetImage().Header.IsSpecialHeader)
        {
            drawingRect = new RectangleF(
                GetImage().Header.SpecialHeader.Frame.X, 
                GetImage().Header.SpecialHeader.Frame.Y,
                GetImage().Header.SpecialHeader.Frame.Width < 0 ? -drawingRect.Width : drawingRect.Width,
                GetImage().Header.SpecialHeader.Frame.Height < 0 ? -drawingRect.Height  : drawingRect.Height);

        }

        var bounds = (RectangleF)this.image.Header.SpecialHeader.ShiftNormalize((RectangleF)boundsRectangle);
        var iconRenderer = new BitmapRenderer(GetImage().Header, options);

        // Options that are not WmfRasterizationOptions fall back to the default render mode.
        WmfRasterizationOptions? modifyOptions = options as WmfRasterizationOptions;
        var renderMode = modifyOptions == null ? default(WmfRenderMode) : modifyOptions.RenderMode;

        new WmfRasterizer2(GetImage(), iconRenderer, renderMode).Prepare();

        ShapeGroup2 result = iconRenderer.GetRootCanvas();
        
        mainContainer.AddChild(result);

        VectorRasterizer.DrawVectorElement(
            mainContainer,
             canvasSize.Width,
             canvasSize.Height,
             options.BorderX,
             options.BorderY,
             96,
             drawingRect,
             bounds,
             GetImage());

        //following piece of code should not be applicable to special header with placeable themetafile
        if (!GetImage().Header.IsSpecialHeader )
        {
            // When the renderer's current transform still carries a translation, mainContainer's
            // transform as left by DrawVectorElement keeps its M11 to M22 terms but gets a zero
            // offset. For example, 2,0,0,2,30,40 becomes 2,0,0,2,0,0.
            if (iconRenderer.CurrentState().GetTransform().M31 != 0 || iconRenderer.CurrentState().GetTransform().M32 != 0)
            {
                var mtx = mainContainer.RenderTransform;

                mainContainer.SetRenderTransform(new TransformMatrix(mtx.M11, mtx.M12, mtx.M21, mtx.M22, 0, 0));
            }
        }
    }
}
