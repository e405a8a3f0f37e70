/*
 * Approximates an arc of an ellipse with cubic Bezier curves. The ellipse is the one inscribed in
 * the bounding rectangle: its centre is the location plus half the size, and its radii are half
 * the width and half the height. Angles are given in degrees, with the sweep signed. ToBezierPath
 * splits the sweep into pieces, and AppendArcSegment turns each piece into a start point, two
 * control points and an end point, all found through GetPointAtAngle and ToParametricAngle.
 */
using System;
using System.Drawing;

internal sealed class EllipseArcBuilder
{
    private PointF location = PointF.Empty;

    private double startAngle;

    private double sweepAngle;

    /// <summary>
    /// When radiusX or radiusY is non-zero, ToParametricAngle uses half of it in place of the
    /// rectangle's radius, for the angle conversion only.
    /// </summary>
    private readonly double radiusX;

    private readonly double radiusY;

    private SizeF size = SizeF.Empty;

    public EllipseArcBuilder()
    {
    }

    public EllipseArcBuilder(RectangleF bound, double startAngle, double sweepAngle, double radiusX, double radiusY) : this(bound, startAngle, sweepAngle)
    {
        this.radiusX = radiusX;
        this.radiusY = radiusY;
    }

    public EllipseArcBuilder(RectangleF bound, double startAngle, double sweepAngle)
    {
        location = bound.Location;
        size = bound.Size;
        this.startAngle = startAngle;
        this.sweepAngle = sweepAngle;
    }

    public PointF ComputeStartPoint()
    {
        return GetPointAtAngle(FloatComparer.DegreesToRadians(startAngle));
    }

    public PointF ComputeEndAngle()
    {
        return GetPointAtAngle(FloatComparer.DegreesToRadians(startAngle + sweepAngle));
    }

    public CurveSegment ToBezierPath()
    {
        // A rectangle with zero width or height gives one segment whose control points sit on its
        // ends, which is a straight line from the location to the opposite corner.
        if (size.Width == 0.0f || size.Height == 0.0f)
        {
            CurveSegment segment = new CurveSegment(1);
            segment.SetAllPoints(0, location, location, new PointF(location.X + size.Width, location.Y + size.Height), new PointF(location.X + size.Width, location.Y + size.Height));
            return segment;
        }

        // Pieces span at most 45 degrees, or 90 when the sweep reaches a full turn. For example, a
        // sweep of 100 gives (int)(100/45) = 2, and the remainder of 10 adds one more, so there
        // are 3 pieces of 45, 45 and 10 degrees.
        double num = (sweepAngle >= 360.0) ? 90.0 : 45.0;
        int num2 = (int)(Math.Abs(sweepAngle) / num);
        if (sweepAngle % num != 0.0)
        {
            num2++;
        }

        // The count is capped at one revolution (8 or 4 pieces), so a sweep of 720 still yields
        // only 4 pieces of 90 degrees, which is one full circle.
        num2 = Math.Min(num2, (int)(360.0 / num));
        CurveSegment path = new CurveSegment(num2);
        double num3 = startAngle;
        // A negative sweep makes every piece negative: -100 gives -45, -45 and -10.
        double num4 = Math.Sign(sweepAngle);
        for (int i = 0; i < num2; i++)
        {
            // Each piece takes the part of the sweep still left after the current angle, capped at
            // the piece size.
            double num5 = Math.Min(num, Math.Abs(startAngle + sweepAngle - num3));
            num5 *= num4;
            AppendArcSegment(path, num3, num5);
            num3 += num5;
        }

        return path;
    }

    private void AppendArcSegment(CurveSegment segment, double start, double sweep)
    {
        start = FloatComparer.DegreesToRadians(start);
        sweep = FloatComparer.DegreesToRadians(sweep);
        // The control points are built from parametric angles, where the ellipse's tangent is
        // simply (-a sin t, b cos t).
        double num = ToParametricAngle(start);
        double num2 = ToParametricAngle(start + sweep);
        double num3 = num2 - num;
        double num4 = num3 / 2.0;
        // This tangent scale factor depends only on the parametric span num3 of the piece.
        double val = Math.Sin(num3) * (Math.Sqrt(4.0 + 3.0 * Math.Pow(Math.Tan(num4), 2.0)) - 1.0) / 3.0;
        PointF pointF = GetPointAtAngle(start);
        PointF pointF2 = GetPointAtAngle(start + sweep);
        // The first control point moves from the start point along the start tangent, and the
        // second moves back from the end point along the end tangent.
        float num5 = (float)((double)pointF.X - val * (double)GetRadii().Width * Math.Sin(num));
        float num6 = (float)((double)pointF.Y + val * (double)GetRadii().Height * Math.Cos(num));
        PointF t = new PointF(num5, num6);
        float num7 = (float)((double)pointF2.X + val * (double)GetRadii().Width * Math.Sin(num2));
        float num8 = (float)((double)pointF2.Y - val * (double)GetRadii().Height * Math.Cos(num2));
        PointF t2 = new PointF(num7, num8);
        segment.SetAllPoints(pointF, t, t2, pointF2);
    }

    private PointF GetPointAtAngle(double angle)
    {
        // The polar angle is turned into a parametric angle first, so the returned point lies on
        // the ray drawn from the centre at that angle.
        double val = ToParametricAngle(angle);
        // ComputeEndPoint returns the centre of the ellipse, not a point on the arc.
        return new PointF((float)((double)ComputeEndPoint().X + (double)GetRadii().Width * Math.Cos(val)), (float)((double)ComputeEndPoint().Y + (double)GetRadii().Height * Math.Sin(val)));
    }

    private double ToParametricAngle(double angle)
    {
        double num = 1.0;
        double val = (radiusY == 0.0) ? GetRadii().Height : (radiusY / 2.0);
        double val2 = num / val * Math.Sin(angle);
        double num2 = 1.0;
        double val3 = (radiusX == 0.0) ? GetRadii().Width : (radiusX / 2.0);
        // Example: radii 2 and 1 at 45 degrees give atan2(0.707/1, 0.707/2), about 63.4 degrees.
        // The point is then (2cos63.4, sin63.4) = (0.894, 0.894) from the centre, which lies on
        // the 45 degree ray.
        return Math.Atan2(val2, num2 / val3 * Math.Cos(angle));
    }

    public PointF GetLocation()
    {
        return location;
    }

    public void SetLocation(PointF value)
    {
        location = value;
    }

    public SizeF GetSize()
    {
        return size;
    }

    public void SetSize(SizeF value)
    {
        size = value;
    }

    public double GetStartAngle()
    {
        return startAngle;
    }

    public void SetStartAngle(double value)
    {
        startAngle = value;
    }

    public double GetSweepAngle()
    {
        return sweepAngle;
    }

    public void SetSweepAngle(double value)
    {
        sweepAngle = value;
    }

    public SizeF GetRadii()
    {
        SizeF sizeF = GetSize();
        return new SizeF(sizeF.Width / 2f, sizeF.Height / 2f);
    }

    public PointF ComputeEndPoint()
    {
        SizeF sizeF = GetRadii();
        PointF pointF = GetLocation();
        return new PointF(pointF.X + sizeF.Width, pointF.Y + sizeF.Height);
    }
}
