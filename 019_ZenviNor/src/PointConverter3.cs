/*
 * ToNxy copies X and Y into an Offset2D. ConvertPoints returns start followed by each point as
 * floats, one element longer than the input.
 */
using ZenviNor;

internal static class PointConverter3
{
	public static Offset2D ToNxy(Point point)
	{
		return new Offset2D(point.X, point.Y);
	}

	public static PointF[] ConvertPoints(Point[] points, PointF start)
	{
		PointF[] array = new PointF[points.Length + 1];
		array[0] = start;
		for (int i = 0; i < points.Length; i++)
		{
			array[i + 1] = new PointF((float)points[i].X, (float)points[i].Y);
		}
		return array;
	}
}
