/*
 * Computes the Euclidean distance between two points. It also gives a rectangle's diagonal as the
 * distance from its Location to its (Right, Bottom) corner; a 3×4 rectangle gives 5.
 */
using System;
using System.Drawing;

/// <summary>
/// Defines <see cref="GeometryHelper" />
/// </summary>
[Api]
internal static class GeometryHelper
{
    [Api]
    public static float Distance(PointF first, PointF second)
    {
        float dx = first.X - second.X;
        float dy = first.Y - second.Y;
        return (float)Math.Sqrt(dx * dx + dy * dy);
    }

    [Api]
    public static float GetDiagonal(RectangleF rect)
    {
        return Distance(rect.Location, new PointF(rect.Right, rect.Bottom));
    }
}
