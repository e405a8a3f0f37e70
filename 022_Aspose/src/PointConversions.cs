/*
 * Converts between integer and floating-point points, singly, in arrays and in jagged arrays,
 * keeping order and lengths.
 */
using System;
using Aspose.PSD;

internal static class PointConversions
{
    public static Point ToPoint(PointF value)
    {
        // Math.Round rounds half to even by default, so 2.5 becomes 2 and 3.5 becomes 4 before the
        // cast to int.
        return new Point((int)Math.Round(value.X), (int)Math.Round(value.Y));
    }

    public static Point[] ToPoints(PointF[] value)
    {
        var result = new Point[value.Length];
        var index = 0;
        foreach (var p in value)
            result[index++] = new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
        return result;
    }

    public static PointF ToPointF(Point value)
    {
        return new PointF(value.X, value.Y);
    }

    public static PointF[] ToPointFs(Point[] value)
    {
        var result = new PointF[value.Length];
        var index = 0;
        foreach (var p in value)
            result[index++] = new PointF(p.X, p.Y);
        return result;
    }

    public static PointF[][] ToPointFJagged(Point[][] value)
    {
        var result = new PointF[value.Length][];
        var index = 0;
        // Each inner array gets its own new array through ToPointFs.
        foreach (var points in value)
            result[index++] = ToPointFs(points);
        return result;
    }
}
