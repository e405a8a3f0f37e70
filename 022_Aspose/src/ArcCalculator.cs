/*
 * Builds an elliptical arc from a bounding rectangle and two points. Each point's angle is
 * measured from the rectangle's center with Atan2, and the signed sweep between the two angles is
 * picked by direction. The start angle and sweep are passed to EllipticalArc in degrees, and the
 * overload without a direction uses Shortest.
 */
using System;
using System.Drawing;

internal sealed class ArcCalculator
{
	public ArcCalculator()
	{
	}

	public EllipticalArc Compute(RectangleF bounds, PointF startPoint, PointF endPoint)
	{
		return this.Compute(bounds, startPoint, endPoint, ArcDirection.Shortest);
	}

	public EllipticalArc Compute(RectangleF bounds, PointF startPoint, PointF endPoint, ArcDirection direction)
	{
		SizeF radius = new SizeF(bounds.Width / 2f, bounds.Height / 2f);
		PointF center = new PointF(bounds.X + radius.Width, bounds.Y + radius.Height);
		double startAngle = Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);
		double endAngle = Math.Atan2(endPoint.Y - center.Y, endPoint.X - center.X);
		double sweepAngle = ArcCalculator.GetSweepAngle(startAngle, endAngle, direction);
		startAngle = AngleConverter.RadiansToDegrees(startAngle);
		return new EllipticalArc(bounds, startAngle, sweepAngle);
	}

	private static double GetSweepAngle(double startAngle, double endAngle, ArcDirection direction)
	{
		double sweep = ArcCalculator.GetRawSweep(startAngle, endAngle, direction);
		// Equal start and end angles give a full 360-degree ellipse rather than an empty arc.
		if (sweep == 0.0)
		{
			return 360.0;
		}
		if (direction == ArcDirection.Shortest)
		{
			// Only Shortest is folded into [-π, π]; for example, start -135° and end 135° give a
			// raw 270°, which becomes -90°.
			sweep = ArcCalculator.NormalizeAngle(sweep);
		}
		return AngleConverter.RadiansToDegrees(sweep);
	}

	private static double NormalizeAngle(double angle)
	{
		if (angle > 3.141592653589793)
		{
			angle -= 6.283185307179586;
		}
		else
		{
			if (angle < -3.141592653589793)
			{
				angle += 6.283185307179586;
			}
		}
		return angle;
	}

	/// <summary>
	/// Clockwise lifts the end by 2π when it lies below the start, so start 90° and end 0° give
	/// 270°. CounterClockwise lifts the start instead, so start 0° and end 90° give -270°. Shortest
	/// keeps the raw difference.
	/// </summary>
	private static double GetRawSweep(double startAngle, double endAngle, ArcDirection direction)
	{
		ArcDirection mode = direction;
		switch (mode)
		{
		case ArcDirection.Clockwise:
		{
			if (endAngle < startAngle)
			{
				endAngle += 6.283185307179586;
			}
			break;
		}
		case ArcDirection.CounterClockwise:
		{
			if (endAngle > startAngle)
			{
				startAngle += 6.283185307179586;
			}
			break;
		}
		}
		return endAngle - startAngle;
	}
}
