using System;
using ZenviNor;
using ZenviNor.ImageOptions;

/// <summary>
/// Paints shapes, text and images onto a vector page.
/// </summary>
internal sealed class CanvasPainter
{
    /// <summary>
    /// Defines the renderer
    /// </summary>
    private VectorPageRenderer renderer;

    /// <summary>
    /// Initializes a new instance of the <see cref="CanvasPainter"/> class.
    /// </summary>
    /// <param name="width">The width in pixels</param>
    /// <param name="height">The height in pixels</param>
    /// <param name="dpi">The resolution</param>
    /// <param name="quality">The rasterization quality</param>
    public CanvasPainter(int width, int height, int dpi, RasterizationQualityValue quality)
    {
        // Pixels are converted to points at 72 per inch. 800 px at 96 dpi gives 600 points.
        int pageWidth = (int)Math.Round(width * 72f / dpi);
        int pageHeight = (int)Math.Round(height * 72f / dpi);
        ToleranceValue size = new ToleranceValue(pageWidth, pageHeight);
        renderer = new VectorPageRenderer(size, dpi, quality);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CanvasPainter"/> class.
    /// </summary>
    /// <param name="image">The image<see cref="CachedImage"/></param>
    /// <param name="quality">The rasterization quality</param>
    public CanvasPainter(CachedImage image, RasterizationQualityValue quality)
    {
        // Raw data is loaded from the source node on demand, since the renderer needs it at
        // construction.
        if (image.GetRawData() == null)
        {
            image.GetSourceNode().Load(image.GetSourceNode().GetContent());
        }

        // Existing images are always opened at 96 dpi, whatever their stored resolution.
        renderer = new VectorPageRenderer(image.GetRawData(), 96, quality);
    }

    /// <summary>
    /// Draws an image at the given location with its own size.
    /// </summary>
    public void DrawImage(RasterCanvas canvas, Point location)
    {
        // The whole image is drawn at its own pixel size, with no scaling.
        renderer.DrawImage((RectangleF)canvas.GetBounds(), (RectangleF)new Rectangle(location, canvas.GetSize()), canvas);
    }

    /// <summary>
    /// Draws an image at the given location with the given size.
    /// </summary>
    public void DrawImage(RasterCanvas canvas, Point location, Size size)
    {
        renderer.DrawImage((RectangleF)canvas.GetBounds(), (RectangleF)new Rectangle(location, size), canvas);
    }

    /// <summary>
    /// Draws a part of an image into the destination rectangle.
    /// </summary>
    public void DrawImage(Rectangle source, Rectangle destination, RasterCanvas canvas)
    {
        renderer.DrawImage((RectangleF)source, (RectangleF)destination, canvas);
    }

    /// <summary>
    /// The FillRectangle
    /// </summary>
    public void FillRectangle(StrokeStyle3 pen, Rectangle rect, float startAngle, float sweepAngle)
    {
        // Draws an arc or pie outline of the ellipse inscribed in rect; the false flag means not
        // filled.
        renderer.SetPen(pen);
        renderer.DrawEllipse(rect, startAngle, sweepAngle, false);
    }

    /// <summary>
    /// The FillRectangleClipped
    /// </summary>
    public void FillRectangleClipped(StrokeStyle3 pen, ScalarBase brush, Rectangle rect, float startAngle, float sweepAngle)
    {
        // The brush must be set before drawing with the fill flag, or the previous brush is used.
        renderer.SetPen(pen);
        renderer.SetBrush(brush);
        renderer.DrawEllipse(rect, startAngle, sweepAngle, true);
    }

    /// <summary>
    /// The FillPolygon
    /// </summary>
    public void FillPolygon(StrokeStyle3 pen, PointF p1, PointF p2, PointF p3, PointF p4)
    {
        renderer.SetPen(pen);
        // The four points go to the renderer as an open polyline.
        renderer.DrawPolyline(new PointF[] { p1, p2, p3, p4 });
    }

    /// <summary>
    /// The DrawString
    /// </summary>
    public void DrawString(FontSpec font, string text, Point location, Color color)
    {
        // Font and color stay set on the renderer and carry over to later text calls.
        renderer.SetFont(font);
        renderer.SetColor(color);
        renderer.DrawString(text, location);
    }

    /// <summary>
    /// The DrawLine
    /// </summary>
    public void DrawLine(StrokeStyle3 pen, int x1, int y1, int x2, int y2)
    {
        PointF[] points = new PointF[] { new PointF(x1, y1), new PointF(x2, y2) };
        renderer.SetPen(pen);
        // Two points are passed as a polygon, which draws the segment between them.
        renderer.DrawPolygon(points);
    }

    /// <summary>
    /// The DrawPath
    /// </summary>
    public void DrawPath(StrokeStyle3 pen, GraphicGroup path)
    {
        renderer.SetPen(pen);
        renderer.DrawPath(path, false);
    }

    /// <summary>
    /// The FillPath
    /// </summary>
    public void FillPath(StrokeStyle3 pen, ScalarBase brush, GraphicGroup path)
    {
        renderer.SetPen(pen);
        renderer.SetBrush(brush);
        renderer.DrawPath(path, true);
    }

    /// <summary>
    /// The DrawEllipse
    /// </summary>
    public void DrawEllipse(StrokeStyle3 pen, int x, int y, int width, int height)
    {
        renderer.SetPen(pen);
        // The bounds go to the renderer's ellipse call as a full sweep, unfilled.
        renderer.DrawEllipse(new Rectangle(x, y, width, height), 0f, 360f, false);
    }

    /// <summary>
    /// The FillEllipse
    /// </summary>
    public void FillEllipse(StrokeStyle3 pen, ScalarBase brush, int x, int y, int width, int height)
    {
        renderer.SetPen(pen);
        renderer.SetBrush(brush);
        renderer.DrawEllipse(new Rectangle(x, y, width, height), 0f, 360f, true);
    }

    /// <summary>
    /// The GetBitmap
    /// </summary>
    /// <returns>The <see cref="CachedImage"/></returns>
    public CachedImage GetBitmap()
    {
        // The page is exported through the vector renderer's SVG output.
        return renderer.ExportSvg();
    }
}
