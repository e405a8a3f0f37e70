/*
 * Turns CoordinatePair arrays into PointF arrays, and a null array gives null. When values are
 * given, each coordinate flagged as an index is replaced by the entry it names: an X index of 2
 * with values {5, 7, 9} yields x = 9.
 */
using System.Drawing;

internal static class PointFConverter
{
    internal static PointF[] ToPointFs(CoordinatePair[] pairs)
    {
        return ToPointFs(pairs, (int[])null);
    }

    internal static PointF[] ToPointFs(CoordinatePair[] pairs, int[] values)
    {
        if (pairs == null)
        {
            return null;
        }
        PointF[] points = new PointF[pairs.Length];
        for (int i = 0; i < pairs.Length; i++)
        {
            CoordinatePair pair = pairs[i];
            int x = pair.GetX().GetValue();
            int y = pair.GetY().GetValue();
            if (values != null)
            {
                if (pair.GetX().IsIndex())
                {
                    x = values[pair.GetX().GetValue()];
                }
                if (pair.GetY().IsIndex())
                {
                    y = values[pair.GetY().GetValue()];
                }
            }
            points[i] = new PointF((float)x, (float)y);
        }
        return points;
    }
}
