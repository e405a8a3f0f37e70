/*
 * Converts points between pixel coordinates and a scale of 0xffff00 per size dimension, swapping X
 * and Y, and converts floats to and from an int holding the whole part above bit 24 and a 24-bit
 * fraction below it.
 */
using Aspose.PSD;
using System;

internal static class CoordinateConverter
{
    public static PointF PointToNormalized(Point a, Size b)
    {
        return new PointF(a.Y / (0xffff00 / b.Width), a.X / (0xffff00 / b.Height));
    }

    public static Point PointToScaled(PointF a, Size b)
    {
        return new Point((int)Math.Round(a.Y * (float)(0xffff00 / b.Height)), (int)Math.Round(a.X * (float)(0xffff00 / b.Width)));
    }

    internal static int FloatToFixed(float a)
    {
        int pix = (int)Math.Floor(a);
        int frac = a < 1.0f ? (int)(0xffffff * a) : 0;
        return pix << 24 ^ frac;
    }

    internal static float FixedToFloat(int a)
    {
        int pix = (a >> 24);
        float frac = pix == 1 ? 0.0f : (a & 0xffffff) / (float)0xffffff;
        return (pix) + frac;
    }
}
