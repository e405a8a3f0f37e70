/*
 * Places a raster image on a page. RenderPage wraps the image, embedded as PNG, in a shape group
 * whose transform fits the image to the page size, shifts it by the borders and maps it to the
 * paper's pixel scale. An optional background container is added before the image. Rasterize runs
 * through a resource invoker, passing this rasterizer, the options and the bounds.
 */
using System.Drawing.Drawing2D;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class SvgRasterizer2 : VectorRasterizerBase2<RasterImage, SvgRasterizationOptions>
{
    private PaperSettings paper;
    /// <summary>
    /// Stays white until RenderPage copies the colour from the options.
    /// </summary>
    private ArgbColor backgroundColor = ArgbColor.White;

    public SvgRasterizer2(RasterImage image, RasterMode mode) : base(image, mode)
    {
    }

    protected override SvgRasterizationOptions CreateDefaultOptions()
    {
        SvgRasterizationOptions options = new SvgRasterizationOptions();
        options.PageSize = GetPageSize();
        return options;
    }

    protected override PaperSettings Rasterize(SvgRasterizationOptions options, Rectangle bounds)
    {
        object[] args = new object[3];
        args[0] = this;
        args[1] = options;
        args[2] = bounds;
        return (PaperSettings)Resources.GetInvoker().Invoke(Resources.OpenResource(), "k;>(R1,CUs", args);
    }

    private void RenderPage(SvgRasterizationOptions options)
    {
        float width = image.Width;
        float height = image.Height;
        backgroundColor = new ArgbColor(options.BackgroundColor.ToArgb());

        ShapeGroup2 group = new ShapeGroup2();
        RectangleF bounds = new RectangleF(0f, 0f, width, height);
        // Example: PageWidth 200 over an image 100 wide gives scaleX 2.
        float scaleX = options.PageWidth / bounds.Width;
        float scaleY = options.PageHeight / bounds.Height;
        group.SetRenderTransform(new TransformMatrix(scaleX, 0f, 0f, scaleY, 0f, 0f));
        // Prepended translations apply in image units before the scale, so the border is divided
        // by it. For example, BorderX 10 with scaleX 2 becomes 5 image units, which is 10 page
        // units after scaling. paper must already be set, because its sizes feed the transform and
        // it receives the group.
        group.RenderTransform.Translate(-bounds.X, -bounds.Y, MatrixOrder.Prepend);
        group.RenderTransform.Translate(options.BorderX / scaleX, options.BorderY / scaleY, MatrixOrder.Prepend);
        float pixelScaleX = paper.GetWidth() / paper.GetPixelWidth();
        float pixelScaleY = paper.GetHeight() / paper.GetPixelHeight();
        group.RenderTransform.Scale(pixelScaleX, pixelScaleY);
        paper.AddChild(group);

        ShapeGroup2 background = BuildContainer(options.BackgroundColor.ToArgb(), (System.Drawing.SizeF)paper.GetPixelSize());
        // Added only when the container has children.
        if (background.ChildCount() > 0)
        {
            group.AddChild(background);
        }

        System.Drawing.Rectangle imageBounds = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
        AddImage(group, group.RenderTransform, imageBounds, image);
    }

    private void AddImage(CompositeNode parent, TransformMatrix transform, System.Drawing.Rectangle bounds, RasterImage source)
    {
        // Encodes the whole raster as PNG into a chunked memory stream with 32768-byte chunks and
        // wraps it in a PictureShape at the given bounds. UseRawData is switched off on the source
        // image and left off.
        Stream stream = new ChunkedMemoryStream(32768);
        ImageOptionsBase pngOptions = ImageOptionsRegistry.CreateOptionsFor(new FileFormat[] { FileFormat.Png });
        source.UseRawData = false;
        source.Save(stream, pngOptions);
        PictureShape picture = new PictureShape(
            new System.Drawing.PointF((float)bounds.X, (float)bounds.Y),
            new System.Drawing.SizeF((float)bounds.Width, (float)bounds.Height),
            stream);
        parent.AddChild(picture);
    }
}
