/*
 * Piecewise-linear interpolation over points sorted by X. SetPoints copies and sorts the points,
 * so the caller's array is left untouched. Interpolate clamps an x outside the range to the end Y
 * values and otherwise binary-searches for the bracketing pair.
 */
using SelneNo;

[TagAttribute]
internal sealed class PointInterpolator
{
    private PointF[] mPoints;

    public void SetPoints(PointF[] points)
    {
        var localPoints = new PointF[points.Length];
        System.Array.Copy(points, localPoints, points.Length);
        System.Array.Sort(localPoints, CompareFunc);

        this.mPoints = localPoints;
    }

    public double Interpolate(double x)
    {
        if (this.mPoints == null)
        {
            throw new System.ArgumentException(StringDecoder.DecodeString(312975992));
        }

        PointF result1;
        PointF result2;
        var length = this.mPoints.Length;
        if (x <= this.mPoints[0].X)
        {
            result1 = this.mPoints[0];
            result2 = result1;
        }
        else if (x >= this.mPoints[length - 1].X)
        {
            result1 = this.mPoints[length - 1];
            result2 = result1;
        }
        else
        {
            var start = 0;
            var stop = length - 1;
            // Keeps points[start].X < x <= points[stop].X. For example, X values 0,2,4,6 with x 3
            // narrow to start 1 and stop 2.
            while (start + 1 < stop)
            {
                var middle = start + (stop - start) / 2;
                if (x <= this.mPoints[middle].X)
                {
                    stop = middle;
                }
                else
                {
                    start = middle;
                }
            }

            result1 = this.mPoints[stop - 1];
            result2 = this.mPoints[stop];
        }

        // Near-equal X values would divide by almost zero, so the first point's Y is used; the
        // clamped cases also end here.
        if (System.Math.Abs(result1.X - result2.X) < 0.00001)
        {
            return result1.Y;
        }

        return result1.Y + (double)(result2.Y - result1.Y) / (double)(result2.X - result1.X) * (x - result1.X);
    }

    private int CompareFunc(PointF x, PointF y)
    {
        // X values within 0.001 of each other compare equal, so their order after sorting is not
        // defined.
        if (System.Math.Abs((x).X - (y).X) < 0.001)
        {
            return 0;
        }

        return ((x).X - (y).X < 0) ? -1 : 1;
    }
}
