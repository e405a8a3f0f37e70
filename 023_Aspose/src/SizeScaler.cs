/*
 * Scales offsets by per-axis factors. Multiply multiplies one point; ScaleAll divides every point
 * into a new array and throws on a null input array.
 */
using System;

static class SizeScaler
{
	public static Offset Multiply(Offset point, GridPoint scale)
	{
		return new Offset(point.GetX() * scale.GetX(), point.GetY() * scale.GetY());
	}

	public static Offset[] ScaleAll(GridPoint scale, Offset[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852310));
		}

		Offset[] result = new Offset[points.Length];

		for (int i = 0; i < points.Length; i++)
		{
			// Points are divided by the scale, not multiplied: (10, 20) with scale (2, 4) gives
			// (5, 5).
			result[i] = Divide(points[i], scale);
		}
		return result;
	}

	 static Offset Divide(Offset point, GridPoint scale)
	{
		return new Offset(point.GetX() / scale.GetX(), point.GetY() / scale.GetY());
	}
}
