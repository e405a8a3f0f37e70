/*
 * Turns an ellipse's bounding rectangle and two points into an EllipseArcBuilder. The center is
 * the rectangle's midpoint, and Atan2 gives each point's angle from it in radians within (-π, π].
 * A PageDirection picks the sweep between the two angles, and both start angle and sweep pass
 * through FloatComparer.aswg.
 */
using System.Drawing;

internal static class ArcCalculator
{
	public static EllipseArcBuilder CalculateArc(RectangleF bounds, PointF startPoint, PointF endPoint)
	{
		EllipseArcBuilder result = CalculateArcWithMode(bounds, startPoint, endPoint, PageDirection.None);
		return result;
	}

	public static EllipseArcBuilder CalculateArcWithMode(RectangleF bounds, PointF startPoint, PointF endPoint, PageDirection direction)
	{
		SizeF sizeF = new SizeF(bounds.Width / 2f, bounds.Height / 2f);
		PointF pointF = new PointF(bounds.X + sizeF.Width, bounds.Y + sizeF.Height);
		double startAngle = System.Math.Atan2(startPoint.Y - pointF.Y, startPoint.X - pointF.X);
		double endAngle = System.Math.Atan2(endPoint.Y - pointF.Y, endPoint.X - pointF.X);
		double sweepAngle = GetSweepAngle(startAngle, endAngle, direction);
		startAngle = FloatComparer.aswg(startAngle);
		return new EllipseArcBuilder(bounds, startAngle, sweepAngle);
	}

	private static double GetSweepAngle(double startAngle, double endAngle, PageDirection direction)
	{
		// A zero difference, as when both points lie on the same ray from the center, returns
		// 360.0.
		double num = GetAngleDifference(startAngle, endAngle, direction);
		if (num == 0.0)
		{
			return 360.0;
		}
		if (direction == PageDirection.None)
		{
			num = NormalizeAngle(num);
		}
		return FloatComparer.aswg(num);
	}

	/// <summary>
	/// With None the raw difference lies in (-2π, 2π), and one 2π shift brings it to the shorter
	/// arc, e.g. 6.0 becomes -0.283.
	/// </summary>
	private static double NormalizeAngle(double angle)
	{
		if (angle > System.Math.PI)
		{
			angle -= System.Math.PI * 2.0;
		}
		else if (angle < 0.0 - System.Math.PI)
		{
			angle += System.Math.PI * 2.0;
		}
		return angle;
	}

	/// <summary>
	/// CounterClockwise lifts end by 2π when it is below start, so the result is zero or positive.
	/// Clockwise lifts start by 2π when end is above it, so the result is zero or negative.
	/// Example: start 3.0, end -3.0, CounterClockwise gives -3.0+6.283-3.0 = 0.283.
	/// </summary>
	private static double GetAngleDifference(double startAngle, double endAngle, PageDirection direction)
	{
		switch (direction)
		{
		case PageDirection.CounterClockwise:
			if (endAngle < startAngle)
			{
				endAngle += System.Math.PI * 2.0;
			}
			break;
		case PageDirection.Clockwise:
			if (endAngle > startAngle)
			{
				startAngle += System.Math.PI * 2.0;
			}
			break;
		case PageDirection.None:
			break;
		}
		return endAngle - startAngle;
	}
}
