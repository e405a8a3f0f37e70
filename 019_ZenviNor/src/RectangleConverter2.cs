/*
 * Converts rectangles to the integer and float rectangle types by copying each field, and computes
 * bounding unions.
 */
using ZenviNor;
using System;

internal static class RectangleConverter2
{
    public static IntRectangle ConvertRectangle(Rectangle a) { return new IntRectangle(a.X, a.Y, a.Width, a.Height); }
    public static FloatRect ConvertRectangleF(RectangleF a) { return new FloatRect(a.X, a.Y, a.Width, a.Height); }
    public static RectangleF UnionRectangles(RectangleF a, RectangleF b)
    {
        float left; float top; float width; float height;
        // The union spans both rectangles, so a = (0,0,2,2) and b = (1,1,3,3) give left 0, top 0,
        // width 4 and height 4.
        left = Math.Min(a.X, b.X);
        top = Math.Min(a.Y, b.Y);
        width = Math.Max(a.Right, b.Right) - left;
        height = Math.Max(a.Bottom, b.Bottom) - top;
        return new RectangleF(left, top, width, height);
    }
}
