/*
 * Rasterizes an SVG image by building a vector tree on a page: an optional background rectangle,
 * then the image's rendered page fitted to the page size. The options start from the image size.
 * Rasterize passes this object, the options and the page size to InvocationDispatcher under a name
 * string. The public getters expose the mode, drawing context and source image, and
 * CreateScaleMatrix builds a view-box transform.
 */
using SelneNo;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;

internal sealed class SvgRasterizer2 : RasterizerBase<SvgImage, SvgRasterizationOptions>
{
    private readonly RasterizationMode renderMode;

    private ArgbColor backgroundColor;

    /// <summary>
    /// Must be non-null when ConvertRenderedContentToSvgElement runs, because the container is
    /// added to it first.
    /// </summary>
    private RasterPage drawingContext;

    public SvgRasterizer2(SvgImage image, RasterizationMode renderMode) : base(image)
    {
        backgroundColor = ArgbColor.Empty;
        this.renderMode = renderMode;
    }

    protected override SvgRasterizationOptions CreateRasterizationOptions()
    {
        return new SvgRasterizationOptions
        {
            PageSize = GetImageSize()
        };
    }

    public RasterizationMode GetRenderMode()
    {
        return renderMode;
    }

    public RasterPage GetDrawingContext()
    {
        return drawingContext;
    }

    public SvgImage GetSourceImage()
    {
        return Image;
    }

    protected override RasterPage Rasterize(SvgRasterizationOptions vectorRasterizationOptions, Rectangle pageSize)
    {
        object[] arguments = new object[] { this, vectorRasterizationOptions, pageSize };
        return (RasterPage)InvocationDispatcher.GetInstance().Invoke(InvocationDispatcher.GetCallerModule(), ".6p0a7n,p2", arguments);
    }

    private void ConvertRenderedContentToSvgElement(SvgRasterizationOptions vectorRasterizationOptions, Rectangle pageSize)
    {
        VectorCanvas containerSvgElement = new VectorCanvas();
        drawingContext.Add(containerSvgElement);

        Color bgColor = vectorRasterizationOptions.BackgroundColor;
        backgroundColor = new ArgbColor(bgColor.ToArgb());

        // Ignore mode draws a background for any color other than Empty; IncludeInImage draws one
        // only for a non-transparent color.
        if (
            (renderMode == RasterizationMode.Ignore && backgroundColor != ArgbColor.Empty) ||
            (renderMode == RasterizationMode.IncludeInImage && !backgroundColor.IsTransparent()))
        {
            // Spans the whole page and is added before the image container, so it comes first
            // among the container's children.
            VectorGroup backgroundRectangle = VectorGroup.CreateRectangle(
                new System.Drawing.RectangleF(0f, 0f, drawingContext.GetWidth(), drawingContext.GetHeight()));
            backgroundRectangle.SetFill(new SolidColorFill(backgroundColor));
            containerSvgElement.Add(backgroundRectangle);
        }

        RasterPage renderedPage;
        // A page already rendered by the image's renderer is reused; otherwise one is rendered
        // now.
        if (Image.GetRenderer().GetRenderedPage() == null)
        {
            renderedPage = Image.GetRenderer().RenderPage();
        }
        else
        {
            renderedPage = Image.GetRenderer().GetRenderedPage();
        }

        VectorCanvas imageContainer = new VectorCanvas();
        containerSvgElement.Add(imageContainer);

        // The source bounds are the image size times 0.75, so an 800 × 600 image gives 600 × 450.
        RectangleF sourceBounds = new RectangleF(0f, 0f, GetSourceImage().Width * 0.75f, GetSourceImage().Height * 0.75f);
        // Only the first canvas of the rendered page is placed in the container.
        RasterCanvas canvas = renderedPage[0];
        imageContainer.Add(canvas);

        VectorDocumentFile.LayoutToSize(
            imageContainer,
            vectorRasterizationOptions.PageWidth,
            vectorRasterizationOptions.PageHeight,
            vectorRasterizationOptions.BorderX,
            vectorRasterizationOptions.BorderY,
            96f,
            sourceBounds,
            (RectangleF)pageSize,
            GetSourceImage());
    }

    /// <summary>
    /// Scales by width and height divided by the view box's third and fourth values and translates
    /// by the negated first two. For example, view box {10, 20, 200, 100} with a 400 × 300 size
    /// gives scale 2 and 3 and translation -10, -20. A zero divisor gives an infinite float scale
    /// rather than an exception.
    /// </summary>
    internal AffineMatrix CreateScaleMatrix(float[] viewBox, float width, float height)
    {
        AffineMatrix matrix = new AffineMatrix();
        matrix.Scale(width / viewBox[2], height / viewBox[3]);
        matrix.Translate(-viewBox[0], -viewBox[1]);
        return matrix;
    }
}
