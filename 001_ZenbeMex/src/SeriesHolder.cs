/*
 * Holds a drawing canvas that is created once per instance, plus an origin that stays at the
 * default (0,0) until SetOrigin is called.
 */
using System.Drawing;

internal sealed class SeriesHolder
{
    internal SeriesHolder()
    {
        canvas = new DrawingShape();
    }

    internal DrawingShape GetCanvas()
    {
        return canvas;
    }

    internal PointF GetOrigin()
    {
        return origin;
    }

    internal void SetOrigin(PointF value)
    {
        origin = value;
    }

    private readonly DrawingShape canvas;
    private PointF origin;
}
