/*
 * Stores one cubic Bezier curve as a start point, two control points and an end point. The points
 * can be set directly or taken from one part of a CurveSegment (four points) or a BezierPath
 * (three points, raised to cubic). These four points are the only state. DrawTo rewrites them in
 * place through a TransformMatrix, and Reset reverses their order. The evaluation methods pass all
 * four to GeometryHelpers or CurveMath in start, control1, control2, end order.
 */
using System.Drawing;

internal sealed partial class BezierSegment : DrawingElement
{
	private PointF startPoint;

	private PointF controlPoint1;

	private PointF controlPoint2;

	private PointF endPoint;

	public BezierSegment(CurveSegment line, int part)
	{
		SetFromSource(line, part);
	}

	public BezierSegment(BezierPath spline, int part)
	{
		SetFromSource(spline, part);
	}

	public BezierSegment(PointF start, PointF controlPointFrom, PointF controlPointTo, PointF end)
	{
		SetPoints(start, controlPointFrom, controlPointTo, end);
	}

	public BezierSegment(PointF start, PointF controlPoint, PointF end)
	{
		SetPoints(start, controlPoint, end);
	}

	public void SetPoints(PointF start, PointF controlPoint, PointF end)
	{
		StartPoint(start);
		// Raises a quadratic control point to two cubic ones, each two thirds of the way from an
		// end point toward it, so the cubic traces the same curve; start.X 0, control.X 3 and
		// end.X 6 give control X values 2 and 4.
		Control1(new PointF(ToCubicControl(start.X, controlPoint.X), ToCubicControl(start.Y, controlPoint.Y)));
		Control2(new PointF(ToCubicControl(end.X, controlPoint.X), ToCubicControl(end.Y, controlPoint.Y)));
		EndPoint(end);
	}

	public void SetPoints(PointF start, PointF controlPointFrom, PointF controlPointTo, PointF end)
	{
		StartPoint(start);
		Control1(controlPointFrom);
		Control2(controlPointTo);
		EndPoint(end);
	}

	public void SetFromSource(CurveSegment line, int part)
	{
		SetPoints(line.GetStartPoint(part), line.GetControlPoint1(part), line.GetControlPoint2(part), line.GetEndPoint(part));
	}

	public void SetFromSource(BezierPath spline, int point)
	{
		// Each BezierPath index yields three points, so this overload goes through the quadratic
		// SetPoints.
		SetPoints(spline.GetFirstPoint(point), spline.GetSecondPoint(point), spline.GetThirdPoint(point));
	}

	/// <summary>
	/// Returns the point one third of the way from b toward a: for a 0 and b 3, (0 + 6) / 3 = 2.
	/// </summary>
	private static float ToCubicControl(float a, float b)
	{
		return (a + 2f * b) / 3f;
	}

	public override void Draw(IAnnotationSink visitor)
	{
		visitor.__n9a3f056166da3caf2cefe346(this);
	}

	/// <summary>
	/// Overwrites each of the four points with its transformed value, so the segment itself changes
	/// and nothing new is returned.
	/// </summary>
	public override void DrawTo(TransformMatrix visitor)
	{
		StartPoint(visitor.aqby(StartPoint2()));
		Control1(visitor.aqby(Control1()));
		Control2(visitor.aqby(Control2()));
		EndPoint(visitor.aqby(EndPoint2()));
	}

	public override PointF EndPoint()
	{
		return EndPoint2();
	}

	public override PointF StartPoint()
	{
		return StartPoint2();
	}

	/// <summary>
	/// Hands the current four points to CurveMath.Approximate and returns the BezierPath it builds;
	/// the segment's own points are not changed here.
	/// </summary>
	public BezierPath ToSegment()
	{
		PointF start = StartPoint2();
		PointF controlPointFrom = Control1();
		return CurveMath.Approximate(start, controlPointFrom, Control2(), EndPoint2());
	}

	public PointF PointAt(float i)
	{
		PointF start = StartPoint2();
		PointF controlPointFrom = Control1();
		return GeometryHelpers.GetBezierPoint(start, controlPointFrom, Control2(), EndPoint2(), i);
	}

	public double CurvatureAt(float i)
	{
		PointF start = StartPoint2();
		PointF controlPointFrom = Control1();
		return GeometryHelpers.GetBezierCurvature(start, controlPointFrom, Control2(), EndPoint2(), i);
	}

	public double ComputeLength()
	{
		PointF start = StartPoint2();
		PointF controlPointFrom = Control1();
		return GeometryHelpers.GetBezierLength(start, controlPointFrom, Control2(), EndPoint2());
	}

	/// <summary>
	/// Swaps start with end and the two controls with each other, giving the same curve run in the
	/// opposite direction; swapping only the end points would change the shape.
	/// </summary>
	public override void Reset()
	{
		PointF pointF = StartPoint2();
		StartPoint(EndPoint2());
		EndPoint(pointF);
		pointF = Control2();
		Control2(Control1());
		Control1(pointF);
	}

	public override DrawingElement Clone()
	{
		return new BezierSegment(this);
	}

	/// <summary>
	/// Plain getter; the overridden StartPoint() forwards here, while StartPoint(PointF) is the
	/// setter, and EndPoint2 pairs with EndPoint the same way.
	/// </summary>
	public PointF StartPoint2()
	{
		return startPoint;
	}

	public void StartPoint(PointF start)
	{
		startPoint = start;
	}

	public PointF Control1()
	{
		return controlPoint1;
	}

	public void Control1(PointF value)
	{
		controlPoint1 = value;
	}

	public PointF Control2()
	{
		return controlPoint2;
	}

	public void Control2(PointF value)
	{
		controlPoint2 = value;
	}

	public PointF EndPoint2()
	{
		return endPoint;
	}

	public void EndPoint(PointF end)
	{
		endPoint = end;
	}
}
