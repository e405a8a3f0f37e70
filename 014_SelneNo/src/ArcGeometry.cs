/*
 * Describes an elliptical arc by its bounding rectangle (top-left origin and full size), a start
 * angle and a sweep, both in degrees. Angles are turned into radians, then GetEllipseAngle maps
 * each one to the ellipse's parametric angle, so the point lies on the ray from the center at that
 * angle. GetPointAtAngle and CreateBezierSegment build on that conversion, and ToBezierSegments
 * splits the sweep into cubic Bezier pieces of at most 45 degrees.
 */
using System;
using System.Drawing;

internal sealed class ArcGeometry
{
    private PointF origin = PointF.Empty;
    private SizeF size = SizeF.Empty;
    private double startAngle;
    private double sweepAngle;

    public ArcGeometry()
    {
    }

    public ArcGeometry(RectangleF bounds, double startAngle, double sweepAngle)
    {
        this.origin = bounds.Location;
        this.size = bounds.Size;
        this.startAngle = startAngle;
        this.sweepAngle = sweepAngle;
    }

    public PointF GetStartPoint()
    {
        return this.GetPointAtAngle(AngleConverter.DegreesToRadians(this.GetStartAngle()));
    }

    public PointF GetEndPoint()
    {
        return this.GetPointAtAngle(AngleConverter.DegreesToRadians(this.GetStartAngle() + this.GetSweepAngle()));
    }

    public BezierCurve3[] ToBezierSegments()
    {
        // The count is whole 45-degree steps plus one for any remainder, capped at 8. A sweep of
        // 100 gives 2 + 1 = 3 segments, a sweep of 0 gives an empty array, and any sweep over 360
        // still gives 8.
        var numberOfCurves = (int) (System.Math.Abs(this.GetSweepAngle()) / 45d);
        if (this.GetSweepAngle() % 45d != 0)
        {
            ++numberOfCurves;
        }

        numberOfCurves = System.Math.Min(numberOfCurves, 8);

        var curves = new BezierCurve3[numberOfCurves];

        var start = this.GetStartAngle();
        var sign = System.Math.Sign(this.GetSweepAngle());
        for (var i = 0; i < numberOfCurves; i++)
        {
            // Each step takes 45 degrees or what is left to the arc's end, with the sweep's sign
            // put back. A sweep of 100 gives pieces of 45, 45 and 10, and a sweep of -100 gives
            // -45, -45 and -10.
            var degree = System.Math.Min(45d, System.Math.Abs(this.GetStartAngle() + this.GetSweepAngle() - start));
            degree *= sign;
            curves[i] = this.CreateBezierSegment(start, degree);
            start += degree;
        }

        return curves;
    }

    private BezierCurve3 CreateBezierSegment(double start, double sweep)
    {
        start = AngleConverter.DegreesToRadians(start);
        sweep = AngleConverter.DegreesToRadians(sweep);

        var startAngle = this.GetEllipseAngle(start);
        var endAngle = this.GetEllipseAngle(start + sweep);

        var arcAngle = endAngle - startAngle;
        var arcAngle2 = arcAngle / 2;
        // Alpha scales the tangents so the cubic follows the ellipse over the span between the two
        // parametric angles, and it depends only on that span.
        var alpha = System.Math.Sin(arcAngle) * (System.Math.Sqrt(4 + 3 * System.Math.Pow(System.Math.Tan(arcAngle2), 2)) - 1) / 3;

        var curve = new BezierCurve3()
        {
            StartPoint = this.GetPointAtAngle(start),
            EndPoint = this.GetPointAtAngle(start + sweep)
        };

        // The ellipse's tangent at parametric angle t points along (-rx sin t, ry cos t). The
        // first control point steps forward along it from the start, and the second steps back
        // from the end.
        curve.ControlPoint1 = new PointF(
            curve.StartPoint.X - (float)(alpha * this.GetHalfSize().Width * System.Math.Sin(startAngle)),
            curve.StartPoint.Y + (float)(alpha * this.GetHalfSize().Height * System.Math.Cos(startAngle)));

        curve.ControlPoint2 = new PointF(
            curve.EndPoint.X + (float)(alpha * this.GetHalfSize().Width * System.Math.Sin(endAngle)),
            curve.EndPoint.Y - (float)(alpha * this.GetHalfSize().Height * System.Math.Cos(endAngle)));

        return curve;
    }

    private PointF GetPointAtAngle(double angle)
    {
        var angleRad = this.GetEllipseAngle(angle);
        var controlArcRadii = this.GetHalfSize();
        return new PointF(
            (float)(this.GetCenter().X + controlArcRadii.Width * System.Math.Cos(angleRad)),
            (float)(this.GetCenter().Y + controlArcRadii.Height * System.Math.Sin(angleRad)));
    }

    private double GetEllipseAngle(double angle)
    {
        var controlArcRadii = this.GetHalfSize();

        // Dividing the sine and cosine by the radii gives the parametric angle whose point lies in
        // the requested direction. For a circle this returns the input angle, brought into the
        // range of Atan2.
        return System.Math.Atan2(1 / controlArcRadii.Height * System.Math.Sin(angle), 1 / controlArcRadii.Width * System.Math.Cos(angle));
    }

    public PointF GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(PointF value)
    {
        this.origin = value;
    }

    public SizeF GetSize()
    {
        return this.size;
    }

    public void SetSize(SizeF value)
    {
        this.size = value;
    }

    public double GetStartAngle()
    {
        return this.startAngle;
    }

    public void SetStartAngle(double value)
    {
        this.startAngle = value;
    }

    public double GetSweepAngle()
    {
        return this.sweepAngle;
    }

    public void SetSweepAngle(double value)
    {
        this.sweepAngle = value;
    }

    public SizeF GetHalfSize()
    {
        var controlArcRadii = this.GetSize();
        return new SizeF(controlArcRadii.Width / 2, controlArcRadii.Height / 2);
    }

    public PointF GetCenter()
    {
        var center = this.GetOrigin();
        var controlArcRadii = this.GetHalfSize();
        return new PointF(center.X + controlArcRadii.Width, center.Y + controlArcRadii.Height);
    }
}
