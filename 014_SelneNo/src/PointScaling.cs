/*
 * Scales points by a size's width and height, and divides them back, one component at a time;
 * DivideAll builds a new array and does not change its input.
 */
using SelneNo;
using System;

internal static class PointScaling {

	public static PointF Multiply(PointF point, Size size)
	{
		return new PointF(point.X * (float)size.Width, point.Y * (float)size.Height);
	}

	public static PointF[] DivideAll(Size size, PointF[] points)
	{
		if (points == null)
		{
            throw new ArgumentNullException("points");
        }
		PointF[] array = new PointF[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			array[i] = PointScaling.Divide(points[i], size);
		}
		return array;
	}

	private static PointF Divide(PointF point, Size size)
	{
		// Float division means a zero width or height gives infinity or NaN rather than an
		// exception.
		return new PointF(point.X / (float)size.Width, point.Y / (float)size.Height);
	}
}
