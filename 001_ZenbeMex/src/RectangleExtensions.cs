/*
 * Geometry helpers for RectangleF that return new values. RectangleF is a struct, so the receiver
 * is never modified.
 */
using System;
using System.Drawing;

internal static class RectangleExtensions
{
    /// <summary>
    /// Contains excludes the right and bottom edges, so a center lying exactly on them does not
    /// count.
    /// </summary>
    public static bool ContainsCenterOf(this RectangleF rect, RectangleF anotherRect) => 
        rect.Contains(anotherRect.X + (anotherRect.Width / 2f), anotherRect.Y + (anotherRect.Height / 2f));

    public static PointF GetCenter(this RectangleF rect)
    {
        float halfWidth = rect.Width / 2f;
        return new PointF(rect.Left + halfWidth, rect.Top + (rect.Height / 2f));
    }

    /// <summary>
    /// Position is scaled as well as size, so the rectangle scales about the origin: (10,20,30,40)
    /// at 2 gives (20,40,60,80).
    /// </summary>
    public static RectangleF Scale(this RectangleF r, float scale)
    {
        float x = r.X * scale;
        float y = r.Y * scale;
        float width = r.Width * scale;
        float height = r.Height * scale;
        return new RectangleF(x, y, width, height);
    }

    public static RectangleF Offset(this RectangleF rect, float dx, float dy)
    {
        float x = rect.X;
        float y = rect.Y;
        x += dx;
        y += dy;
        return new RectangleF(x, y, rect.Width, rect.Height);
    }
}
