using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

/// <summary>
/// Draws text as a path, stroking an outline and then filling it, and measures the result including
/// the outline.
/// </summary>
internal sealed class TextOutlineRenderer : ITextRenderer
{
    protected Color fillColor;

    protected Color outlineColor;

    protected int outlineWidth;

    protected Brush fillBrush;

    protected bool useSolidFill;

    public TextOutlineRenderer()
    {
        outlineWidth = 2;
        fillBrush = null;
        useSolidFill = true;
    }

    public void SetColorStyle(Color fill, Color outline, int width)
    {
        fillColor = fill;
        useSolidFill = true;
        outlineColor = outline;
        outlineWidth = width;
    }

    /// <summary>
    /// Selects the caller's brush over the solid colour. The brush is kept by reference and is not
    /// disposed here.
    /// </summary>
    public void SetBrushStyle(Brush fill, Color outline, int width)
    {
        fillBrush = fill;
        useSolidFill = false;
        outlineColor = outline;
        outlineWidth = width;
    }

    public bool TryRenderText(GraphicsTarget target, FontFamily fontFamily, FontStyle style, int emSize, string s, Point point, StringFormat sf)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddString(s, fontFamily, (int)style, emSize, point, sf);
        OutlinePen pen = new OutlinePen(outlineColor, outlineWidth);
        // Round joins keep the stroke from forming spikes at sharp glyph corners.
        pen.xbq(LineJoin.Round);
        // The stroke is drawn before the fill, so the fill covers the part of the outline lying
        // inside the glyphs.
        target.kmg(pen, graphicsPath);
        pen.Dispose();
        if (useSolidFill)
        {
            SolidBrush brush = new SolidBrush(fillColor);
            target.kmg(brush, graphicsPath);
            brush.Dispose();
        }
        else
        {
            target.kmg(fillBrush, graphicsPath);
        }
        graphicsPath.Dispose();
        // This path always reports success.
        return true;
    }

    public bool TryRenderText(GraphicsTarget target, FontFamily fontFamily, FontStyle style, int emSize, string s, Rectangle rect, StringFormat sf)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddString(s, fontFamily, (int)style, emSize, rect, sf);
        OutlinePen pen = new OutlinePen(outlineColor, outlineWidth);
        pen.xbq(LineJoin.Round);
        target.kmg(pen, graphicsPath);
        pen.Dispose();
        if (useSolidFill)
        {
            SolidBrush brush = new SolidBrush(fillColor);
            target.kmg(brush, graphicsPath);
            brush.Dispose();
        }
        else
        {
            target.kmg(fillBrush, graphicsPath);
        }
        graphicsPath.Dispose();
        return true;
    }

    public bool TryMeasurePoint(GraphicsTarget target, FontFamily fontFamily, FontStyle style, int emSize, string s, Point point, StringFormat sf, ref float width, ref float height)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddString(s, fontFamily, (int)style, emSize, point, sf);
        // Seeded from the origin point, then replaced by the path measurement.
        width = point.X;
        height = point.Y;
        bool pathOk = TextMeasure.afwo(target, graphicsPath, ref width, ref height);
        graphicsPath.Dispose();
        if (!pathOk)
        {
            return false;
        }
        float penX = 0f;
        float penY = 0f;
        // The outline width goes through the same measurement and is then added to the result. If
        // either call fails, false is returned and the ref values may already be partly updated.
        if (!TextMeasure.afwo(target, outlineWidth, 0f, ref penX, ref penY))
        {
            return false;
        }
        width += penX;
        height += penX;
        return true;
    }

    public bool TryMeasureRectangle(GraphicsTarget target, FontFamily fontFamily, FontStyle style, int emSize, string s, Rectangle rect, StringFormat sf, ref float width, ref float height)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddString(s, fontFamily, (int)style, emSize, rect, sf);
        width = rect.Width;
        height = rect.Height;
        bool pathOk = TextMeasure.afwo(target, graphicsPath, ref width, ref height);
        graphicsPath.Dispose();
        if (!pathOk)
        {
            return false;
        }
        float penX = 0f;
        float penY = 0f;
        if (!TextMeasure.afwo(target, outlineWidth, 0f, ref penX, ref penY))
        {
            return false;
        }
        width += penX;
        height += penX;
        return true;
    }
}
