/*
 * Draws text as a GraphicsPath by stroking it with pens of increasing width and then filling the
 * path over them, so only the outer part of each stroke shows around the glyphs. The measuring
 * methods start from the given point or rectangle size and add the converted outline width.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class OutlinedTextRenderer : ITextDrawer
{
    protected Color outlineColor;

    protected Color fillColor;

    protected int outlineWidth;

    protected Brush fillBrush;

    protected bool useSolidFill;

    public OutlinedTextRenderer()
    {
        // By default, text gets a 2-unit outline and a solid fill.
        outlineWidth = 2;
        fillBrush = null;
        useSolidFill = true;
    }

    /// <summary>
    /// The first colour fills the glyph interior, the second strokes the outline, and the int gives
    /// the number of widening stroke passes.
    /// </summary>
    public void SetColorOutline(Color a, Color b, int e)
    {
        outlineColor = a;
        useSolidFill = true;
        fillColor = b;
        outlineWidth = e;
    }

    /// <summary>
    /// The brush fills the interior and the colour strokes the outline. The brush is kept by
    /// reference and never disposed here.
    /// </summary>
    public void SetBrushOutline(Brush a, Color b, int e)
    {
        fillBrush = a;
        useSolidFill = false;
        fillColor = b;
        outlineWidth = e;
    }

    public bool DrawTextAt(Canvas a, FontFamily b, FontStyle e, int g, string r, Point t, StringFormat v)
    {
        using var path = new GraphicsPath();
        path.AddString(r, b, (int)e, g, t, v);
        // Pens of width 1, 2 and so on up to outlineWidth each stroke the path with round joins. A
        // width of 3 gives three passes, and a width of 0 or less draws no outline.
        var num = 1;
        while (num <= outlineWidth)
        {
            using OutlinePen pen = new OutlinePen(fillColor, num);
            pen.SetLineJoin(LineJoin.Round);
            a.RenderPath(pen, path);
            num++;
        }
        // The fill comes last so that it covers the inner half of every stroke.
        if (useSolidFill)
        {
            using var brush = new SolidBrush(outlineColor);
            a.RenderPath(brush, path);
        }
        else
        {
            a.RenderPath(fillBrush, path);
        }
        return true;
    }

    public bool DrawTextInRect(Canvas a, FontFamily b, FontStyle e, int g, string r, Rectangle t, StringFormat v)
    {
        using var path = new GraphicsPath();
        path.AddString(r, b, (int)e, g, t, v);
        int num = 1;
        while (num <= outlineWidth)
        {
            using OutlinePen pen = new OutlinePen(fillColor, num);
            pen.SetLineJoin(LineJoin.Round);
            a.RenderPath(pen, path);
            num++;
        }
        if (useSolidFill)
        {
            using var brush = new SolidBrush(outlineColor);
            a.RenderPath(brush, path);
        }
        else
        {
            a.RenderPath(fillBrush, path);
        }
        return true;
    }

    /// <summary>
    /// Returns false when either unit conversion fails. The converted outline width is added to
    /// both x and y.
    /// </summary>
    public bool MeasureTextAt(Canvas a, FontFamily b, FontStyle e, int g, string r, Point t, StringFormat v, ref float x, ref float y)
    {
        using var path = new GraphicsPath();
        path.AddString(r, b, (int)e, g, t, v);
        x = t.X;
        y = t.Y;
        if (!GraphicsPathUnits.ConvertPathMin(a, path, ref x, ref y))
        {
            return false;
        }
        float sxFactor = 0f;
        float syFactor = 0f;
        if (!GraphicsPathUnits.ConvertUnits(a, outlineWidth, 0f, ref sxFactor, ref syFactor))
        {
            return false;
        }
        x += sxFactor;
        y += sxFactor;
        return true;
    }

    public bool MeasureTextInRect(Canvas a, FontFamily b, FontStyle e, int g, string r, Rectangle t, StringFormat v, ref float x, ref float y)
    {
        using var path = new GraphicsPath();
        path.AddString(r, b, (int)e, g, t, v);
        // Unlike the point overload, this starts from the rectangle's width and height rather than
        // its position.
        x = t.Width;
        y = t.Height;
        if (!GraphicsPathUnits.ConvertPathMin(a, path, ref x, ref y))
        {
            return false;
        }
        float sxFactor = 0f;
        float syFactor = 0f;
        if (!GraphicsPathUnits.ConvertUnits(a, outlineWidth, 0f, ref sxFactor, ref syFactor))
        {
            return false;
        }
        x += sxFactor;
        y += sxFactor;
        return true;
    }
}
