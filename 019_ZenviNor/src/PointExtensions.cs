/*
 * Converts Point arrays to PointF arrays and PointF arrays to Offset2D arrays, element by element,
 * into new arrays of the same length. A null input returns null and an empty input returns an
 * empty array.
 */
using ZenviNor;

internal static class PointExtensions
{
	public static PointF[] ToPointFArray(this Point[] srcPts)
	{
		PointF[] array = null;
		if (srcPts != null)
		{
			array = new PointF[srcPts.Length];
			for (int i = 0; i < srcPts.Length; i++)
			{
				array[i] = (PointF)srcPts[i];
			}
		}
		return array;
	}

	public static Offset2D[] ToVectorArray(PointF[] srcPts)
	{
		Offset2D[] array = null;
		if (srcPts != null)
		{
			array = new Offset2D[srcPts.Length];
			for (int i = 0; i < srcPts.Length; i++)
			{
				array[i] = ToVector(srcPts[i]);
			}
		}
		return array;
	}

	public static Offset2D ToVector(PointF pt)
	{
		return new Offset2D(pt.X, pt.Y);
	}
}
