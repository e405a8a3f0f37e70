/*
 * Builds a piecewise quadratic curve through a set of points and evaluates it at any x. SetPoints
 * stores a copy sorted by X. Evaluate asks FindSegment for a triple of neighbouring points whose
 * middle point has an even index, then blends their Y values with a quadratic Bezier that passes
 * through all three. Outside the X range of the points, Evaluate returns the Y of the nearest end
 * point. SetPoints must run before Evaluate.
 */
using System;
using SelneNo;

[Tag]
internal sealed class CurveInterpolator
{
    private PointF[] sortedPoints;

    public void SetPoints(PointF[] points)
    {
        // The input is copied so that sorting does not reorder the caller's array.
        var copy = new PointF[points.Length];
        Array.Copy(points, copy, points.Length);
        Array.Sort(copy, CompareXY);
        sortedPoints = copy;
    }

    public double Evaluate(double x)
    {
        // If SetPoints has not been called yet, this throws an ArgumentException.
        if (sortedPoints == null)
            throw new ArgumentException(StringDecoder.DecodeString(312975992));

        if (FindSegment(x, out var p0, out var p1, out var p2) == 0)
            return Interpolate(x, p0, p1, p2);

        // FindSegment returned -1 or 1, and all three points are the end point, so the result is
        // clamped to that point's Y.
        return p1.Y;
    }

    /// <summary>
    /// Only X is compared; Y is ignored. X values less than 0.001 apart count as equal, so their
    /// order after sorting is not defined.
    /// </summary>
    private static int CompareXY(PointF a, PointF b)
    {
        if (Math.Abs(a.X - b.X) < 0.001)
            return 0;
        else if (a.X - b.X < 0)
            return -1;

        return 1;
    }

    /// <summary>
    /// Evaluates the quadratic Bezier u²·p0 + 2ut·p1 + t²·p2, where u = 1 − t.
    /// </summary>
    internal static double EvaluateQuadratic(double p0, double p1, double p2, double t)
    {
        double u = 1 - t;
        
        return u * u * p0 + 2 * u * t * p1 + t * t * p2;
    }

    /// <summary>
    /// Returns the root t = (y0 − y1 + √((y1 − y0)² − a(y0 − c1))) / a of the equation
    /// EvaluateQuadratic(y0, y1, y2, t) = c1, where a = y0 − 2y1 + y2. Scaling all four inputs by
    /// the same factor leaves that ratio unchanged.
    /// </summary>
    internal static double SolveQuadraticParameter(double y0, double y1, double y2, double c1)
    {
        y0 *= 1e+15;
        y1 *= 1e+15;
        y2 *= 1e+15;
        c1 *= 1e+15;

        double a = y0 - 2 * y1 + y2;

        return (y0 - y1 + Math.Sqrt((y1 - y0) * (y1 - y0) - a * (y0 - c1))) / a;
    }

    /// <summary>
    /// Maps x to u in [0, 0.5] between p0 and p1 and to u in [0.5, 1] between p1 and p2. The
    /// control value p1.Y − c1 makes the curve equal p1.Y at u = 0.5. Example: for (0,0), (1,1),
    /// (2,0) we get c1 = −1 and control 2, and x = 0.5 gives u = 0.25 and the result 2·0.75·0.25·2
    /// = 0.75.
    /// </summary>
    private double Interpolate(double x, PointF p0, PointF p1, PointF p2)
    {
        double u;
        if (x <= p1.X)
        {
            u = (x - p0.X) / (p1.X - p0.X) / 2;
        }
        else
        {
            u = 0.5 + (x - p1.X) / (p2.X - p1.X) / 2;
        }

        double c1 = (p0.Y + p2.Y) / 2.0 - p1.Y;

        return CurveInterpolator.EvaluateQuadratic(
            p0.Y,
            p1.Y - c1,
            p2.Y,
            u);
    }

    /// <summary>
    /// Returns -1 below the first X, 1 at or above the last X, and 0 inside the range. Inside the
    /// range, the binary search leaves sortedPoints[low].X &lt; x ≤ sortedPoints[high].X.
    /// </summary>
    private int FindSegment(double x, out PointF prePoint, out PointF point, out PointF nextPoint)
    {
        int npt = sortedPoints.Length;
        PointF point1 = new PointF();

        if (x <= sortedPoints[0].X)
        {
            PointF p = sortedPoints[0];
            nextPoint = p;
            point1 = p;

            prePoint = point = point1;
            return -1;
        }

        if (x >= sortedPoints[npt - 1].X)
        {
            PointF p = sortedPoints[npt - 1];
            PointF point2 = p;
            nextPoint = p;

            prePoint = point2;
            point = point2;
            point1 = prePoint;
            return 1;
        }

        int low = 0, high = npt - 1;
        while (low + 1 < high)
        {
            int position = (int)((low + high) / 2);
            if (x <= sortedPoints[position].X)
                high = position;
            else
                low = position;
        }

        // Points are grouped so that the middle point has an even index. An odd low gives (low,
        // high, high+1), and an even low gives (low−1, low, high). At either end of the array the
        // missing neighbour is replaced by the middle point itself; Interpolate never divides by
        // that zero-width side, because x lies on the other side.
        if (low % 2 != 0)
        {
            prePoint = sortedPoints[low];
            point = sortedPoints[high];
            nextPoint = high < npt - 1 ? sortedPoints[high + 1] : point;
        }
        else
        {
            nextPoint = sortedPoints[high];
            point = sortedPoints[low];
            prePoint = low > 0 ? sortedPoints[low - 1] : point;
        }

        return 0;
    }
}
