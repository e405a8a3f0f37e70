/*
 * Computes the axis-aligned bounding rectangle of a cubic Bézier curve from its start point, two
 * control points and end point. GetBounds solves the derivative of each axis's cubic for the
 * parameters t in [0,1] where that coordinate peaks or bottoms out, and stores them in the shared
 * _t/_count scratch state. It then evaluates the curve at those t values, adds both endpoints, and
 * takes the min/max of all the resulting points. GetBounds resets _count before each run, so one
 * instance can be reused for many curves.
 */
using System;
using System.Drawing;

sealed class BezierBounds
{
    /// <summary>
    /// Number of valid entries in _t for the current GetBounds call.
    /// </summary>
    private int _count;
    /// <summary>
    /// At most four slots are needed, because each axis's derivative is a quadratic with at most
    /// two roots.
    /// </summary>
    private readonly double[] _t = new double[4];
    #region Public Methods
    public RectangleF GetBoundsOf(BezierSegment segment)
    {
        if (segment == null)
            return RectangleF.Empty;

        return GetBounds(segment.StartPoint2(), segment.Control1(), segment.Control2(), segment.EndPoint2());
    }
    /// <summary>
    /// Curve points are evaluated in double and converted to float, so the rectangle can differ
    /// slightly from an exact computation.
    /// </summary>
    public RectangleF GetBounds(PointF p0, PointF p1, PointF p2, PointF p3)
    {
        // A curve collapsed to one point gets a zero-size rectangle at that point.
        if (p0 == p1 && p0 == p2 && p0 == p3)
            return new RectangleF(p0, SizeF.Empty);

        // 2. get the inflection points
        _count = 0;
        // Fills _t with the candidate t values that GetExtremePoints evaluates next.
        GetParameters(p0, p1, p2, p3);
        return GetBound(GetExtremePoints(p0, p1, p2, p3));
    }
    static double GetBezier(double a, double b, double c, double d, double t)
    {
        // Power-basis form of the cubic Bézier in one coordinate. For 0, 1, 1, 0 at t = 0.5 it
        // gives 0 - 0.75 + 1.5 + 0 = 0.75.
        return (d - 3 * c + 3 * b - a) * Math.Pow(t, 3) + (3 * c - 6 * b + 3 * a) * Math.Pow(t, 2) + (3 * b - 3 * a) * t + a;
    }
    static double GetFirstDerivative(double a, double b, double c, double d)
    {
        // Together with the two methods below, this gives the a, b and c of the derivative a·t² +
        // b·t + c, with a = 3(-p0 + 3p1 - 3p2 + p3), b = 6(p0 - 2p1 + p2) and c = 3(p1 - p0).
        return 3 * d - 9 * c + 9 * b - 3 * a;
    }
    static double GetSecondCoefficient(double a, double b, double c)
    {
        return 6 * c - 12 * b + 6 * a;
    }
    static double GetThirdCoefficient(double a, double b)
    {
        return 3 * b - 3 * a;
    }
    static double GetDiscriminate(double a, double b, double c)
    {
        return Math.Pow(b, 2) - 4 * a * c;
    }
    static double GetRoot(double a, double b, double c, bool positive)
    {
        var discriminate = GetDiscriminate(a, b, c);
        // Quadratic formula (-b ± √D) / 2a, where positive selects the + branch. Callers must
        // ensure a ≠ 0 and D ≥ 0.
        return (-b + Math.Sqrt(discriminate) * (positive ? 1 : -1)) / (2 * a);
    }
    void GetParameters(PointF p0, PointF p1, PointF p2, PointF p3)
    {
        // Example: x values 0, 1, 1, 0 give a = 0, b = -6 and c = 3. The only root is t = 0.5,
        // where x reaches 0.75.
        double xFirstDerivative = GetFirstDerivative(p0.X, p1.X, p2.X, p3.X);
        double xSecondCoefficient = GetSecondCoefficient(p0.X, p1.X, p2.X);
        double xThirdCoefficient = GetThirdCoefficient(p0.X, p1.X);
        double yFirstDerivative = GetFirstDerivative(p0.Y, p1.Y, p2.Y, p3.Y);
        double ySecondCoefficient = GetSecondCoefficient(p0.Y, p1.Y, p2.Y);
        double yThirdCoefficient = GetThirdCoefficient(p0.Y, p1.Y);

        // Add in the roots which relate to the to derived first derivative for x and y
        AddRoot(xFirstDerivative, xSecondCoefficient, xThirdCoefficient);
        AddRoot(yFirstDerivative, ySecondCoefficient, yThirdCoefficient);
    }
    PointFList GetExtremePoints(PointF p0, PointF p1, PointF p2, PointF p3)
    {
        // The list always holds both endpoints, so GetBound never sees an empty list.
        var result = new PointFList();

        // add the start/end points
        result.Add(p0);
        result.Add(p3);

        // check all our inflection points to see if the curve goes outside the endpoint values.
        for (int i = 0; i < _count; i++)
        {
            var t = _t[i];
            var x = GetBezier(p0.X, p1.X, p2.X, p3.X, t);
            var y = GetBezier(p0.Y, p1.Y, p2.Y, p3.Y, t);
            var point = new PointF((float)x, (float)y);
            result.Add(point);
        }

        return result;
    }
    static RectangleF GetBound(PointFList points)
    {
        float minX = float.MaxValue, minY = float.MaxValue;
        float maxX = float.MinValue, maxY = float.MinValue;
        for (int i = 0; i < points.GetCount(); i++)
        {
            var item = points[i];
            minX = Math.Min(item.X, minX);
            minY = Math.Min(item.Y, minY);
            maxX = Math.Max(item.X, maxX);
            maxY = Math.Max(item.Y, maxY);
        }

        // With at least two points present, the MaxValue/MinValue starting values are always
        // replaced.
        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    void AddRoot(double a, double b, double c)
    {
        var discriminate = GetDiscriminate(a, b, c);
        // When a is 0, the discriminant equals b², which is never negative, so the linear case
        // below is still reached.
        if (discriminate < 0)
            return;

        // As we have a parabola, a=0 is a straight line
        // if b = 0 then we have no curve gradient at this point so we have no roots
        if (a == 0)
        {
            if (0 != b)
                Add(-c / b);

            return;
        }

        // A zero discriminant means a double root, so it is added once.
        if (discriminate == 0)
        {
            Add(GetRoot(a, b, c, true));
            return;
        }

        Add(GetRoot(a, b, c, true));
        Add(GetRoot(a, b, c, false));
    }

    void Add(double value)
    {
        // Roots outside [0,1] lie off the segment and are dropped.
        if (value < 0 || value > 1)
            return;

        _t[_count] = value;
        _count++;
    }

    #endregion
}
