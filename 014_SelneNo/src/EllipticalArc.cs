using System;
using System.Linq;

///  <summary>
/// Represents a helper for an elliptical arc.
///  </summary>
internal sealed class EllipticalArc
{
    private double _startingDegrees;
    private double _sweepDegrees;
    private System.Drawing.PointF corner = System.Drawing.PointF.Empty;
    private System.Drawing.SizeF _size = System.Drawing.SizeF.Empty;

    public EllipticalArc()
    {
    }

    ///  <summary>
    /// Initializes a new instance of the <see cref="EllipticalArc" /> class.
    ///  </summary>
    ///  <param name="rect">The bounding rectangle of the ellipse.</param>
    ///  <param name="startAngle">The start angle, in degrees.</param>
    ///  <param name="sweepAngle">The sweep angle, in degrees.</param>
    public EllipticalArc(System.Drawing.RectangleF rect, double startAngle, double sweepAngle)
    {
        this.corner = rect.Location;
        this._size = rect.Size;
        this._startingDegrees = startAngle;
        this._sweepDegrees = sweepAngle;
    }

    public EllipticalArc(System.Drawing.RectangleF rect) : this(rect, 0, 360)
    {
    }

    ///  <summary>
    /// Gets the starting point of the elliptic arc.
    ///  </summary>
    ///  <returns>The <see cref="System.Drawing.PointF"/>.</returns>
    public System.Drawing.PointF StartPoint()
    {
        return this.GetEllipsePoint(AngleConverter.ToRadians(this.StartAngle()));
    }

    ///  <summary>
    /// Gets the ending point of the elliptic arc.
    ///  </summary>
    ///  <returns>The <see cref="System.Drawing.PointF"/>.</returns>
    public System.Drawing.PointF EndPoint()
    {
        return this.GetEllipsePoint(AngleConverter.ToRadians(this.StartAngle() + this.SweepAngle()));
    }

    ///  <summary>
    /// Converts the elliptic arc to bezier segments.
    ///  </summary>
    ///  <returns>The bezier segments.</returns>
    public BezierSegment3[] ToBezierSegments()
    {
        // One segment covers up to 45 degrees. A sweep of 100 gives 2 full segments plus 1 partial
        // one, so 3 in total.
        int count = (int)(System.Math.Abs(this.SweepAngle()) / 45.0);
        if (this.SweepAngle() % 45 != 0)
        {
            count++;
        }

        // Counter can never be greater than 8
        count = System.Math.Min(count, 8);

        double current = this.StartAngle();
        double sign = System.Math.Sign(this.SweepAngle());

        BezierSegment3[] results = new BezierSegment3[count];

        for (int i = 0; i < count; i++)
        {
            // The last segment takes only the angle that is left over, and sign restores the
            // direction of the sweep.
            double step = System.Math.Min(45.0, System.Math.Abs(this.StartAngle() + this.SweepAngle() - current));
            step *= sign;
            results[i] = this.GetBezierCurve(current, step);
            current += step;
        }

        return results;
    }

    private BezierSegment3 GetBezierCurve(double startDegrees, double angleDegrees)
    {
        startDegrees = AngleConverter.ToRadians(startDegrees);
        angleDegrees = AngleConverter.ToRadians(angleDegrees);

        // Angles are mapped to ellipse parameters, so points follow the visual angle rather than
        // the parametric one.
        double startParam = this.GetAngle(startDegrees);
        double endParam = this.GetAngle(startDegrees + angleDegrees);
        double delta = endParam - startParam;

        // Calculating distance between bezier control and anchor points 
        double halfDelta = delta / 2;
        // This is the standard control-point distance for an elliptic arc of parameter span delta;
        // for 90 degrees it is about 0.5523 of a radius.
        double distance = (System.Math.Sin(delta) * (System.Math.Sqrt(4.0 + 3.0 * System.Math.Pow(System.Math.Tan(halfDelta), 2)) - 1)) / 3;

        BezierSegment3 segment = default(BezierSegment3);

        segment.SetStart(this.GetEllipsePoint(startDegrees));
        segment.SetEnd(this.GetEllipsePoint(startDegrees + angleDegrees));

        System.Drawing.PointF start = segment.GetStart();
        // The control points lie along the ellipse tangents at the two ends, scaled per axis by
        // the half size.
        segment.SetControl1(new System.Drawing.PointF((float)(start.X - distance * this.HalfSize().Width * System.Math.Sin(startParam)), (float)(start.Y + distance * this.HalfSize().Height * System.Math.Cos(startParam))));

        System.Drawing.PointF end = segment.GetEnd();
        segment.SetControl2(new System.Drawing.PointF((float)(end.X + distance * this.HalfSize().Width * System.Math.Sin(endParam)), (float)(end.Y - distance * this.HalfSize().Height * System.Math.Cos(endParam))));
        return segment;
    }

    private System.Drawing.PointF GetEllipsePoint(double degrees)
    {
        double angle = this.GetAngle(degrees);

        return new System.Drawing.PointF(
            (float)(this.Center().X + this.HalfSize().Width * System.Math.Cos(angle)),
            (float)(this.Center().Y + this.HalfSize().Height * System.Math.Sin(angle)));
    }

    private double GetAngle(double degrees)
    {
        // A zero width or height gives an infinite factor here.
        return System.Math.Atan2(1 / this.HalfSize().Height * System.Math.Sin(degrees), 1 / this.HalfSize().Width * System.Math.Cos(degrees));
    }

    ///  <summary>
    /// Gets the top left corner of the <see cref="EllipticalArc" />.
    ///  </summary>
    ///  <returns>The <see cref="System.Drawing.PointF" />.</returns>
    public System.Drawing.PointF Corner()
    {
        return this.corner;
    }

    ///  <summary>
    /// Sets the top left corner of the <see cref="EllipticalArc" />.
    ///  </summary>
    ///  <param name="point">
    /// The <see cref="System.Drawing.PointF" />.
    ///  </param>
    public void SetCorner(System.Drawing.PointF point)
    {
        this.corner = point;
    }

    ///  <summary>
    /// Gets the size of the <see cref="EllipticalArc" />.
    ///  </summary>
    ///  <returns>
    /// The <see cref="System.Drawing.SizeF" />.
    ///  </returns>
    public System.Drawing.SizeF Size()
    {
        return this._size;
    }

    ///  <summary>
    /// Sets the size of the <see cref="EllipticalArc" />.
    ///  </summary>
    ///  <param name="size">
    /// The <see cref="System.Drawing.SizeF" />.
    ///  </param>
    public void SetSize(System.Drawing.SizeF size)
    {
        this._size = size;
    }

    ///  <summary>
    /// Gets the start angle of the <see cref="EllipticalArc" />.
    ///  </summary>
    ///  <returns>
    /// The <see cref="System.Double" />.
    ///  </returns>
    public double StartAngle()
    {
        return this._startingDegrees;
    }

    public void SetStartAngle(double startAngle)
    {
        this._startingDegrees = startAngle;
    }

    ///  <summary>
    /// Gets the sweep angle of the <see cref="EllipticalArc" />.
    ///  </summary>
    ///  <returns>
    /// The <see cref="System.Double" />.
    ///  </returns>
    public double SweepAngle()
    {
        return this._sweepDegrees;
    }

    public void SetSweepAngle(double sweepAngle)
    {
        this._sweepDegrees = sweepAngle;
    }

    /// <summary>
    /// Half of the size gives the two radii of the ellipse.
    /// </summary>
    public System.Drawing.SizeF HalfSize()
    {
        return new System.Drawing.SizeF(this.Size().Width / 2, this.Size().Height / 2);
    }

    public System.Drawing.PointF Center()
    {
        return new System.Drawing.PointF(this.Corner().X + this.HalfSize().Width, this.Corner().Y + this.HalfSize().Height);
    }
}
