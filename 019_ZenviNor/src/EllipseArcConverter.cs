/*
 * Approximates an elliptical arc with cubic Bézier segments; the arc is given by a rectangle
 * location and size plus start and sweep angles in degrees. ToCurves cuts the sweep into pieces of
 * at most 45 degrees and BuildSegment fits each one. PointAtAngle places points through
 * EccentricAngle, using half the size as radii around ReferencePoint.
 */
using System;

internal sealed class EllipseArcConverter
{
	// Start angle in degrees
	private double startAngle;

	// Sweep angle in degrees
	private double sweepAngle;

	// Location of the rectangle that contains the ellipse
	private Offset2D location = Vector3D2.eqis.ToPointF();

	// Size of the rectangle that contains the ellipse
	private FloatPoint size = FloatPoint.ancv;

	public EllipseArcConverter()
	{
	}

	public EllipseArcConverter(FloatRect rect, double start, double sweep)
	{
		location = rect.GetLocation();
		size = rect.GetSize();
		startAngle = start;
		sweepAngle = sweep;
	}

	public Vector3D2 StartPoint()
	{
		return PointAtAngle(AngleConversion.DegreesToRadians(GetStartAngle()));
	}

	public Vector3D2 EndPoint()
	{
		double dtofAngle = AngleConversion.DegreesToRadians(GetStartAngle() + GetSweepAngle());
		return PointAtAngle(dtofAngle);
	}

	/// <summary>
	/// Example: a sweep of 100 gives 100 / 45 = 2 whole pieces plus one for the remainder, so steps
	/// of 45, 45 and 10; a sweep of 0 yields an empty array.
	/// </summary>
	public CubicCurve[] ToCurves()
	{
		// Maximum 45 deg per piece
		int count = (int)(Math.Abs(GetSweepAngle()) / 45.0);
		// The remainder keeps the sweep's sign, so a sweep of -100 gives -10 here and is counted
		// the same way.
		if (GetSweepAngle() % 45.0 != 0.0)
		{
			count++;
		}
		// Maximum 8 pieces - anyway it's the upper limit
		count = Math.Min(count, 8);

		// Compute control points and build arc
		CubicCurve[] curves = new CubicCurve[count];
		double angle = GetStartAngle();
		double direction = Math.Sign(GetSweepAngle());
		for (int i = 0; i < count; i++)
		{
			// Each step is the smaller of 45 and the distance left to the end angle, so only the
			// last piece can be shorter.
			double step = Math.Min(45.0, Math.Abs(GetStartAngle() + GetSweepAngle() - angle));
			step *= direction;
			curves[i] = BuildSegment(angle, step);
			angle += step;
		}
		return curves;
	}

	private CubicCurve BuildSegment(double start, double sweep)
	{
		start = AngleConversion.DegreesToRadians(start);
		sweep = AngleConversion.DegreesToRadians(sweep);

		double startEccentric = EccentricAngle(start);
		double endEccentric = EccentricAngle(start + sweep);
		double amountRad = endEccentric - startEccentric;
		double halfAmount = amountRad / 2.0;
		// The handle length comes from the parametric span between the two eccentric angles, and
		// both handles use this same factor.
		double factor = Math.Sin(amountRad) * (Math.Sqrt(4.0 + 3.0 * Math.Pow(Math.Tan(halfAmount), 2.0)) - 1.0) / 3.0;
		CubicCurve result = default(CubicCurve);
		result.SetStartPoint(PointAtAngle(start));
		result.SetEndPoint(PointAtAngle(start + sweep));
		Vector3D2 startLocation = result.GetStartPoint();
		// The start handle follows the ellipse tangent (-a sin t, b cos t) at the start, and the
		// end handle below steps back along the tangent at the end.
		double handleX = (float)(startLocation.GetX() - factor * HalfRadii().GetX() * Math.Sin(startEccentric));
		double handleY = (float)(startLocation.GetY() + factor * HalfRadii().GetY() * Math.Cos(startEccentric));
		result.SetStartHandle(new Vector3D2(handleX, handleY));
		Vector3D2 endLocation = result.GetEndPoint();
		double handleX2 = (float)(endLocation.GetX() + factor * HalfRadii().GetX() * Math.Sin(endEccentric));
		double handleY2 = (float)(endLocation.GetY() - factor * HalfRadii().GetY() * Math.Cos(endEccentric));
		result.SetEndHandle(new Vector3D2(handleX2, handleY2));
		return result;
	}

	private Vector3D2 PointAtAngle(double a)
	{
		double eccentricAngle = EccentricAngle(a);
		return new Vector3D2((float)(ReferencePoint().GetX() + HalfRadii().GetX() * Math.Cos(eccentricAngle)), (float)(ReferencePoint().GetY() + HalfRadii().GetY() * Math.Sin(eccentricAngle)));
	}

	private double EccentricAngle(double angle)
	{
		// Turns a geometric angle into the parameter t of x = a cos t, y = b sin t by dividing
		// sine and cosine by the matching radii.
		return Math.Atan2(1.0 / (double)HalfRadii().GetY() * Math.Sin(angle), 1.0 / (double)HalfRadii().GetX() * Math.Cos(angle));
	}

	public Offset2D GetCenter()
	{
		return location;
	}

	public void SetCenter(Offset2D value)
	{
		location = value;
	}

	public FloatPoint GetRadii()
	{
		return size;
	}

	public void SetRadii(FloatPoint value)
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

	public FloatPoint HalfRadii()
	{
		FloatPoint radii = GetRadii();
		return new FloatPoint((float)((double)radii.GetX() / 2.0), (float)((double)radii.GetY() / 2.0));
	}

	/// <summary>
	/// Offsets the stored location by half the size, treating it as the rectangle's corner.
	/// </summary>
	public Vector3D2 ReferencePoint()
	{
		Offset2D offset = GetCenter();
		return new Vector3D2(offset.GetX() + HalfRadii().GetX(), offset.GetY() + HalfRadii().GetY());
	}
}
