/*
 * Converts points between absolute and size-relative coordinates by multiplying or dividing each
 * coordinate by the width or height. For example, (50, 20) normalized against 100×40 gives (0.5,
 * 0.5), and ScalePoint turns it back. A zero dimension yields infinity or NaN under float
 * division.
 */
using SelneNo;

using System;

internal static class PointScaling
{
    public static PointF ScalePoint(PointF e, Size size)
    {
        PointF pointF = new PointF(e.X * (float)size.Width, e.Y * (float)size.Height);
        return pointF;
    }

    public static PointF[] NormalizePoints(Size size, PointF[] pf)
    {
        // A null array throws, while an empty array returns a new empty array.
        if (pf == null)
        {
            throw new ArgumentNullException("pf");
        }

        PointF[] pts = new PointF[pf.Length];
        for (int i = 0; i < pf.Length; i++)
        {
            pts[i] = NormalizePoint(pf[i], size);
        }

        return pts;
    }

    private static PointF NormalizePoint(PointF e, Size size)
    {
        PointF pointF = new PointF(e.X / (float)size.Width, e.Y / (float)size.Height);
        return pointF;
    }
}
