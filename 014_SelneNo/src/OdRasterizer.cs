/*
 * Rasterizes an OD image by building a vector tree on a page: an optional background rectangle,
 * then the rendered image content fitted to the page size. The options start from the image's own
 * size. Rasterize passes this object, the options and the page size to InvocationDispatcher under
 * a name string and returns the RasterPage it gets back.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class OdRasterizer : RasterizerBase<VectorImage, OdRasterizationOptions>
{
    private readonly RasterizationMode renderMode;

    private ArgbColor backgroundColor;

    /// <summary>
    /// Must be set before ConvertRenderedContentToSvgElement runs, because that method adds its
    /// container to it first.
    /// </summary>
    private RasterPage drawingContext;

    /// <summary>
    /// The image is passed through object and as, so the base receives null if it is not a
    /// VectorImage.
    /// </summary>
    public OdRasterizer(OdImageSource image, RasterizationMode renderMode) : base((object)image as VectorImage)
    {
        backgroundColor = ArgbColor.Empty;
        this.renderMode = renderMode;
    }

    protected override OdRasterizationOptions CreateRasterizationOptions()
    {
        return new OdRasterizationOptions
        {
            PageSize = GetImageSize()
        };
    }

    protected override RasterPage Rasterize(OdRasterizationOptions vectorRasterizationOptions, Rectangle pageSize)
    {
        object[] arguments = new object[] { this, vectorRasterizationOptions, pageSize };
        return (RasterPage)InvocationDispatcher.GetInstance().Invoke(InvocationDispatcher.GetCallerModule(), "?:$qC7n,pY", arguments);
    }

    private void ConvertRenderedContentToSvgElement(VectorRasterizationOptions vectorRasterizationOptions, Rectangle pageSize)
    {
        VectorCanvas containerSvgElement = new VectorCanvas();
        drawingContext.Add(containerSvgElement);

        Color bgColor = vectorRasterizationOptions.BackgroundColor;
        // The converted color is also kept in backgroundColor after the call.
        backgroundColor = new ArgbColor(bgColor.ToArgb());

        // Ignore mode draws a background for any color other than Empty; IncludeInImage draws one
        // only when the color is not transparent.
        if ((renderMode == RasterizationMode.Ignore && backgroundColor != ArgbColor.Empty) ||
            (renderMode == RasterizationMode.IncludeInImage && !backgroundColor.IsTransparent()))
        {
            // The rectangle spans the full page and is added before the image container, so it
            // precedes the image among the container's children.
            VectorGroup backgroundRectangle = VectorGroup.CreateRectangle(
                new System.Drawing.RectangleF(0f, 0f, drawingContext.GetWidth(), drawingContext.GetHeight()));
            backgroundRectangle.SetFill(new SolidColorFill(backgroundColor));
            containerSvgElement.Add(backgroundRectangle);
        }

        VectorCanvas imageContainer = new VectorCanvas();
        containerSvgElement.Add(imageContainer);

        Image image = this.Image;
        Rectangle sourceBounds = new Rectangle(0, 0, image.Width, image.Height);
        var renderer = new OdRenderer(vectorRasterizationOptions);
        // Image data is cached before the renderer reads the image.
        Image.CacheData();
        renderer.Render((OdImageSource)(object)Image);
        VectorCanvas renderedContent = renderer.GetResult().GetCanvas();
        imageContainer.Add(renderedContent);

        // Fits the image container into the page width and height with the given borders, mapping
        // the image's pixel bounds onto pageSize.
        VectorDocumentFile.LayoutToSize(imageContainer, vectorRasterizationOptions.PageWidth, vectorRasterizationOptions.PageHeight, vectorRasterizationOptions.BorderX, vectorRasterizationOptions.BorderY,
            96f, (RectangleF)sourceBounds, (RectangleF)pageSize, Image);
    }
}
