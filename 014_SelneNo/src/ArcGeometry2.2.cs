/*
 * Finds the start angle and signed sweep, in degrees, of an arc from startPoint to endPoint around
 * the centre of bounds. Counterclockwise gives a sweep in (-360, 0], and any other direction gives
 * one in [0, 360).
 */
using System;
using SelneNo;

internal sealed class ArcGeometry2
{
	public static void ComputeArcAngles(RectangleF bounds, PointF startPoint, PointF endPoint, ArcDirection3 direction, out float startAngle, out float sweepAngle)
	{
		float centerX = bounds.X + bounds.Width / 2f;
		float centerY = bounds.Y + bounds.Height / 2f;
		startAngle = (float)(Math.Atan2(startPoint.Y - centerY, startPoint.X - centerX) * 180.0 / Math.PI);
		float endAngle = (float)(Math.Atan2(endPoint.Y - centerY, endPoint.X - centerX) * 180.0 / Math.PI);
		// Example: a start of 90 and an end of 0 give -90, which becomes 270 by default and stays
		// -90 for Counterclockwise.
		sweepAngle = endAngle - startAngle;
		switch (direction)
		{
		default:
			if (sweepAngle < 0f)
			{
				sweepAngle += 360f;
			}
			break;
		case ArcDirection3.Counterclockwise:
			if (sweepAngle > 0f)
			{
				sweepAngle -= 360f;
			}
			break;
		}
	}
}
