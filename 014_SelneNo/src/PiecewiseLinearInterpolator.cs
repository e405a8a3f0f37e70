using System;

using SelneNo;

[Label]
internal sealed class PiecewiseLinearInterpolator
{
    private PointF[] points;

    /// <summary>
    /// Keeps a sorted copy, so the caller's array is left unchanged.
    /// </summary>
    public void SetPoints(PointF[] source)
    {
        // make a copy
        PointF[] sorted = new PointF[source.Length];
        Array.Copy(source, sorted, source.Length);
        // sort ascending by x points
        Array.Sort(sorted, (first, second) =>
        {
            // X values closer than 0.001 count as equal, so their order after sorting is not
            // defined.
            if (Math.Abs(first.X - second.X) < 0.001)
                return 0;
            return first.X - second.X < 0 ? -1 : 1;
        });
        points = sorted;
    }

    /// <summary>
    /// Outside the range of the points, the nearest end value is returned. An empty point array
    /// fails on points[0].
    /// </summary>
    public double Interpolate(double x)
    {
        if (points == null) throw new ArgumentException(
          StringTable.GetString(1522726073));

        // if x is outside the known points - return y corresponded to the nearest known x
        PointF lower, upper;
        int count = points.Length;

        if (x <= points[0].X)
        {
            lower = points[0];
            upper = lower;
        }
        else if (x >= points[count - 1].X)
        {
            lower = points[count - 1];
            upper = lower;
        }
        else
        {
            // binary search
            int low, high, middle;
            low = 0;
            high = count - 1;
            // Keeps points[low].X < x <= points[high].X until the two are next to each other.
            while (low + 1 < high)
            {
                middle = low + (high - low) / 2;
                if (x <= points[middle].X)
                    high = middle;
                else
                    low = middle;
            }
            lower = points[high - 1];
            upper = points[high];
        }

        // this function is defined everywhere - except points where the
        // denominator expression is 0, for example: p0{0,0} p1{1,1} p2{1,1} p3{2,0}
        // in this case return just y
        if (Math.Abs(lower.X - upper.X) < 0.00001) return lower.Y;

        // For example, points (0,0) and (2,4) with x=1 give 0 + 4/2*1 = 2.
        return lower.Y + (double)(upper.Y - lower.Y) / (upper.X - lower.X) * (x - lower.X);
    }
}
