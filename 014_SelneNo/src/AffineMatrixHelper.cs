/*
 * Static helpers that read or isolate the scale part of a Transform2D; each throws
 * ArgumentNullException on a null matrix.
 */
using System;

internal static class AffineMatrixHelper
{
	public static float GetScale(Transform2D matrix, float value)
	{
		if (matrix == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522697482));
		}
		return matrix.TransformPoint(new System.Drawing.PointF(value, value)).X;
	}

	public static bool HasScale(Transform2D matrix)
	{
		if (matrix == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522697727));
		}
		// Rounding to five places means a factor like 0.000004 counts as zero, so the method
		// returns false.
		return Math.Round((double)matrix.ScaleX, 5) != 0.0 && Math.Round((double)matrix.ScaleY, 5) != 0.0;
	}

	public static Transform2D ExtractScale(Transform2D matrix)
	{
		if (matrix == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522697696));
		}
		return new Transform2D(matrix.ScaleX, 0f, 0f, matrix.ScaleY, 0f, 0f);
	}
}
