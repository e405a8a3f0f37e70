/*
 * Creates rectangle aligners by name and provides helpers that mirror a rectangle inside its
 * bounds. CreateAligner returns one of four subclasses for four looked-up names and throws
 * InvalidOperationException for any other name. AlignHorizontally and AlignVertically keep the
 * size and the other coordinate, and pass one axis through Mirror.
 */
using System;
using System.Drawing;

internal abstract class RectangleAligner2
{
    public abstract RectangleF AlignRectangle(RectangleF rectangle, RectangleF bounds);

    public static RectangleAligner2 CreateAligner(string name)
    {
        if (name == StringTable2.Lookup(-2076764432))
            return new LeftAligner();
        if (name == StringTable2.Lookup(-2076764433))
            return new RightAligner();
        if (name == StringTable2.Lookup(-2076764442))
            return new BoundsCombiner();
        if (name == StringTable2.Lookup(-2076767971))
            return new RectangleUnionMapper();
        throw new InvalidOperationException(StringTable2.Lookup(-2076767980));
    }

    protected static RectangleF AlignHorizontally(RectangleF rectangle, RectangleF bounds)
    {
        return new RectangleF(new PointF(Mirror(rectangle.X, rectangle.Width, bounds.X, bounds.Width), rectangle.Y), rectangle.Size);
    }

    protected static RectangleF AlignVertically(RectangleF rectangle, RectangleF bounds)
    {
        float y = Mirror(rectangle.Y, rectangle.Height, bounds.Y, bounds.Height);
        return new RectangleF(new PointF(rectangle.X, y), rectangle.Size);
    }

    /// <summary>
    /// Reflects the position so the gap before the rectangle becomes the gap after it: origin 0,
    /// extent 100, position 10 and size 20 give 70.
    /// </summary>
    private static float Mirror(float position, float size, float origin, float extent)
    {
        float offset = position - origin;
        return origin + extent - offset - size;
    }
}
