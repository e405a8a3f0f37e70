/*
 * Records drawing calls as a vector node tree and serializes it to an SvgImage. Callers work in
 * pixels: the page is sized in points (pixels × 72 / dpi), and every drawn node goes into its own
 * canvas scaled by 72 / dpi. The pen, brush, color and font set through the Set methods are shared
 * state that later draw calls read, so they must be set before drawing; ToSvgImage writes the
 * whole page at the end.
 */
using SelneNo.Brushes;
using SelneNo.FileFormats.Svg;
using SelneNo.Shapes;
using Aspose.Rendering;
using System;
using System.Drawing;
using System.IO;
internal sealed class SvgRenderer
{
    /// <summary>
    /// Resolution used for the pixel-to-point scale of every node and for Display font sizes.
    /// </summary>
    private int dpi;
    private GarmenixPage page;
    private GarmenixCanvas canvas;
    private PenStyle2 pen;
    private BrushBase brush;
    private ArgbColor color;
    private TextFont font;
    public SvgRenderer(int width, int height, int dpi)
    {
        // Example: 1000 pixels at 300 dpi gives 1000 * 72 / 300 = 240 points; the result is
        // rounded to a whole number of points.
        int pageWidth = (int)System.Math.Round((double)(width * 72f / dpi));
        int pageHeight = (int)System.Math.Round((double)(height * 72f / dpi));
        page = new GarmenixPage((float)pageWidth, (float)pageHeight);
        canvas = new GarmenixCanvas();
        page.AddChild(canvas);
        this.dpi = dpi;
    }
    public SvgRenderer(GarmenixPage source, int dpi)
    {
        GarmenixCanvas sourceCanvas = new GarmenixCanvas();
        // Adds each child of the source page to a new canvas, which becomes this renderer's
        // drawing target, so new drawings are added after the existing content.
        for (int i = 0; i < source.ChildCount(); i++)
            sourceCanvas.AddChild(source[i]);
        // Page size comes from the source's dptg and dpth values, passed as width and height just
        // as in the other constructor.
        page = new GarmenixPage(source.dptg(), source.dpth());
        canvas = sourceCanvas;
        page.AddChild(sourceCanvas);
        this.dpi = dpi;
    }
    public void SetPen(SelneNo.Pen value)
    {
        pen = ConvertPen(value);
    }
    public void SetBrush(SelneNo.Brush value)
    {
        brush = ConvertBrush(value);
    }
    public void SetColor(SelneNo.Color value)
    {
        color = ConvertColor(value);
    }
    public void SetFont(SelneNo.Font value)
    {
        // Fonts are converted when set, so a Display-unit size uses the dpi given to the
        // constructor.
        font = ConvertFont(value, dpi);
    }
    public void DrawImage(SelneNo.RectangleF sourceRect, SelneNo.RectangleF destRect, SelneNo.RasterImage image)
    {
        // The image is exported to a memory stream and rewound so its encoded bytes can be read
        // from the start.
        using (System.IO.Stream stream = ImageExport.ToMemoryStream(image))
        {
            stream.Position = 0L;
            DrawImage(sourceRect, destRect, image.Size, stream);
        }
    }
    private void DrawImage(SelneNo.RectangleF sourceRect, SelneNo.RectangleF destRect, SelneNo.Size imageSize, System.IO.Stream stream)
    {
        byte[] data = new byte[stream.Length];
        // A single Read call fills the buffer sized to the stream length.
        stream.Read(data, 0, data.Length);
        DrawImage(sourceRect, destRect, imageSize, data);
    }
    private void DrawImage(SelneNo.RectangleF sourceRect, SelneNo.RectangleF destRect, SelneNo.Size imageSize, byte[] data)
    {
        RasterImageNode node = new RasterImageNode(GraphicsConversions.ToDrawing(destRect.Location), GraphicsConversions.ToDrawing(destRect.Size), new System.IO.MemoryStream(data));
        // Cropping is set only when the source rectangle differs from the full image.
        if (sourceRect.X != 0 || sourceRect.Y != 0 || sourceRect.Width != imageSize.Width || sourceRect.Height != imageSize.Height)
        {
            // Each side becomes the fraction of the image trimmed away, floored at 0: for a
            // 200-wide image with X 50 and Width 100, left is 0.25 and right is (200 - 150) / 200
            // = 0.25.
            float left = sourceRect.X / imageSize.Width;
            if (left < 0)
                left = 0;
            float right = (imageSize.Width - (sourceRect.X + sourceRect.Width)) / imageSize.Width;
            if (right < 0)
                right = 0;
            float top = sourceRect.Y / imageSize.Height;
            if (top < 0)
                top = 0;
            float bottom = (imageSize.Height - (sourceRect.Y + sourceRect.Height)) / imageSize.Height;
            if (bottom < 0)
                bottom = 0;
            node.SetOptions(new CropRegion(left, right, top, bottom));
        }
        AddScaledNode(node);
    }
    public void DrawArc(SelneNo.Rectangle bounds, float startAngle, float sweepAngle, bool fill)
    {
        EllipticalArc arc = new EllipticalArc((RectangleF)GraphicsConversions.ToDrawing(bounds), startAngle, sweepAngle);
        GarmenixPathFigure figure = new GarmenixPathFigure();
        figure.AddGeometry(arc);
        AddFigure(figure, fill);
    }
    public void DrawBezier(SelneNo.PointF[] points)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();
        figure.AddBeziers(GraphicsConversions.ToDrawing(points));
        // Bezier curves and polygons are always stroked, never filled.
        AddFigure(figure, false);
    }
    public void DrawPolygon(SelneNo.PointF[] points)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();
        figure.AddPolyLine(GraphicsConversions.ToDrawing(points));
        AddFigure(figure, false);
    }
    public void DrawRectangle(SelneNo.RectangleF rect, bool fill)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();
        // The rectangle is a closed polyline through its four corners, starting at the top left.
        figure.SetClosed(true);
        PointF[] corners = new PointF[] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) };
        figure.AddPolyLine(corners);
        AddFigure(figure, fill);
    }
    public void DrawPath(SelneNo.GraphicsPath path, bool fill)
    {
        GarmenixPath garmenixPath = ConvertPath(path);
        // The current pen is applied to every path, and the current brush only when fill is true.
        garmenixPath.ayjf(pen);
        if (fill)
            garmenixPath.ayjh(brush);
        AddScaledNode(garmenixPath);
    }
    public void DrawString(string text, SelneNo.Point location)
    {
        // Uses the current font to measure the text and the current color for both glyph colors,
        // drawn in fill-and-stroke mode.
        SizeF size = font.akev(text);
        GarmenixGlyphs glyphs = new GarmenixGlyphs(font, color, color, (PointF)GraphicsConversions.ToDrawing(location), text, size, 0f, Aspose.Rendering.Garmenix.TextRenderingMode.FillAndStroke);
        AddScaledNode(glyphs);
    }
    private void AddFigure(GarmenixPathFigure figure, bool fill)
    {
        GarmenixPath path = new GarmenixPath();
        path.ayjf(pen);
        if (fill)
            path.ayjh(brush);
        path.AddChild(figure);
        AddScaledNode(path);
    }
    private void AddScaledNode(GarmenixNode node)
    {
        // Each node gets its own canvas with a uniform 72 / dpi transform, which turns pixel
        // coordinates into points; at 96 dpi the scale is 0.75.
        float scale = 72f / dpi;
        GarmenixCanvas scaled = new GarmenixCanvas();
        scaled.akwv(new Transform2D(scale, 0, 0, scale, 0, 0));
        scaled.AddChild(node);
        canvas.AddChild(scaled);
    }
    private static PenStyle2 ConvertPen(SelneNo.Pen value)
    {
        // A pen without a brush converts to null; only solid brushes are supported, and other
        // brush types throw NotSupportedException.
        if (value.Brush == null)
            return null;
        if (value.Brush is SelneNo.Brushes.SolidBrush)
            return new PenStyle2(new ArgbColor(((SelneNo.Brushes.SolidBrush)value.Brush).Color.ToArgb()), value.Width);
        throw new System.NotSupportedException(StringTable.GetString(1522761532));
    }
    private static BrushBase ConvertBrush(SelneNo.Brush value)
    {
        // Only solid brushes convert; any other value, null included, throws
        // NotSupportedException.
        if (value is SelneNo.Brushes.SolidBrush)
            return new SolidBrushHolder(new ArgbColor(((SelneNo.Brushes.SolidBrush)value).Color.ToArgb()));
        throw new System.NotSupportedException(StringTable.GetString(1522761724));
    }
    private GarmenixPath ConvertPath(SelneNo.GraphicsPath path)
    {
        GarmenixPath result = new GarmenixPath();
        // Figures keep their closed flag, and each shape maps to an arc, Bezier, polyline or
        // rectangle geometry; any other shape type throws NotSupportedException and abandons the
        // whole conversion.
        foreach (SelneNo.Figure sourceFigure in path.Figures)
        {
            GarmenixPathFigure figure = new GarmenixPathFigure();
            result.AddChild(figure);
            figure.SetClosed(sourceFigure.IsClosed);
            foreach (SelneNo.Shape shape in sourceFigure.Shapes)
            {
                if (shape is SelneNo.Shapes.ArcShape)
                {
                    ArcShape arcShape = (ArcShape)shape;
                    EllipticalArc arc = new EllipticalArc(GraphicsConversions.ToDrawing(arcShape.Bounds), arcShape.StartAngle, arcShape.SweepAngle);
                    figure.AddGeometry(arc);
                }
                else if (shape is SelneNo.Shapes.BezierShape)
                {
                    BezierShape bezierShape = (BezierShape)shape;
                    figure.AddBeziers(GraphicsConversions.ToDrawing(bezierShape.Points));
                }
                else if (shape is SelneNo.Shapes.PolygonShape)
                {
                    PolygonShape polygonShape = (PolygonShape)shape;
                    figure.AddPolyLine(GraphicsConversions.ToDrawing(polygonShape.Points));
                }
                else if (shape is SelneNo.Shapes.RectangleShape)
                {
                    RectangleShape rectangleShape = (RectangleShape)shape;
                    figure.AddRectangle(GraphicsConversions.ToDrawing(rectangleShape.Bounds));
                }
                else
                    throw new System.NotSupportedException();
            }
        }
        return result;
    }
    private static TextFont ConvertFont(SelneNo.Font value, int dpi)
    {
        float size = ConvertFontSize(value.Size, value.Unit, dpi);
        System.Drawing.FontStyle style = ConvertFontStyle(value.Style);
        return FontFactory2.bajj().qky(value.Name, size, style);
    }
    private static float ConvertFontSize(float size, SelneNo.GraphicsUnit unit, int dpi)
    {
        switch (unit)
        {
            // World is treated like Point, Display uses this renderer's dpi, Document uses a fixed
            // 300 dpi, and an unknown unit throws InvalidOperationException.
            case SelneNo.GraphicsUnit.Inch: return (float)UnitConverter2.InchesToPoints(size);
            case SelneNo.GraphicsUnit.Millimeter: return (float)UnitConverter2.MillimetersToPoints(size);
            case SelneNo.GraphicsUnit.Pixel: return (float)UnitConverter2.PixelsToPoints((double)size);
            case SelneNo.GraphicsUnit.World: case SelneNo.GraphicsUnit.Point: return size;
            case SelneNo.GraphicsUnit.Display: return (float)UnitConverter2.PixelsToPointsAtDpi((double)size, (double)dpi);
            case SelneNo.GraphicsUnit.Document: return (float)UnitConverter2.PixelsToPointsAtDpi(size, 300.0d);
            default: throw new System.InvalidOperationException(StringTable.GetString(1523012540));
        }
    }
    private static System.Drawing.FontStyle ConvertFontStyle(SelneNo.FontStyle style)
    {
        // Each style flag is tested on its own and added, so combinations such as bold italic
        // carry over.
        System.Drawing.FontStyle result = System.Drawing.FontStyle.Regular;
        if ((style & SelneNo.FontStyle.Italic) == SelneNo.FontStyle.Italic)
            result |= System.Drawing.FontStyle.Italic;
        if ((style & SelneNo.FontStyle.Bold) == SelneNo.FontStyle.Bold)
            result |= System.Drawing.FontStyle.Bold;
        if ((style & SelneNo.FontStyle.Strikeout) == SelneNo.FontStyle.Strikeout)
            result |= System.Drawing.FontStyle.Strikeout;
        if ((style & SelneNo.FontStyle.Underline) == SelneNo.FontStyle.Underline)
            result |= System.Drawing.FontStyle.Underline;
        return result;
    }
    private static ArgbColor ConvertColor(SelneNo.Color value)
    {
        // Copies alpha, red, green and blue one to one.
        return ArgbColor.FromArgb((int)value.A, (int)value.R, (int)value.G, (int)value.B);
    }
    public SvgImage ToSvgImage()
    {
        // The stream is disposed in the finally block on success or failure, after the SvgImage
        // has been built from it.
        ChunkedMemoryStream stream = new ChunkedMemoryStream(32768);
        try
        {
            SvgPageWriter.WritePage(page, false, (System.IO.Stream)stream, new ValueHolder6());
            // Rewinds so SvgImage reads the written page from the start.
            stream.Seek(0L, System.IO.SeekOrigin.Begin);
            SvgImage svg = new SvgImage((System.IO.Stream)stream);
            svg.uqd(svg.doce());
            return svg;
        }
        finally
        {
            ((System.IDisposable)stream).Dispose();
        }
    }
}
