/*
 * Holds a 3x3 matrix in row order, optionally followed by three offsets (12 values in all). It
 * transforms the first three entries of a float array in place and clamps both input and output
 * with ClampUnit.
 */
using System;

internal sealed class Matrix3
{
	private float[] values;
	public Matrix3(float[] matrix)
	{
		// Any length other than 9 or 12 is rejected. The array reference is stored as given, so
		// later changes made by the caller alter this matrix.
		if (matrix.Length != 12 && matrix.Length != 9)
		{
			throw new global::System.ArgumentException(StringDecoder.DecodeString(312490467));
		}
		values = matrix;
	}
	public bool IsAffine()
	{
		if (Math.Abs(values[1]) > 0.0f)
			return false;
		if (Math.Abs(values[2]) > 0.0f)
			return false;
		if (Math.Abs(values[3]) > 0.0f)
			return false;
		if (Math.Abs(values[5]) > 0.0f)
			return false;
		if (Math.Abs(values[6]) > 0.0f)
			return false;
		if (Math.Abs(values[7]) > 0.0f)
			return false;
		if (values.Length == 12)
		{
			if (Math.Abs(values[9]) > 0.0f)
				return false;
			if (Math.Abs(values[10]) > 0.0f)
				return false;
			if (Math.Abs(values[11]) > 0.0f)
				return false;
		}
		// Entries off the diagonal and the offsets must be exactly zero, while the diagonal
		// entries need only be approximately one.
		if (!ColorMath2.IsApproximatelyOne(values[0]))
			return false;
		if (!ColorMath2.IsApproximatelyOne(values[4]))
			return false;
		if (!ColorMath2.IsApproximatelyOne(values[8]))
			return false;
		return true;
	}
	public void TransformPoint(float[] pelvilia)
	{
		float x = ColorMath2.ClampUnit(pelvilia[0]);
		float y = ColorMath2.ClampUnit(pelvilia[1]);
		float z = ColorMath2.ClampUnit(pelvilia[2]);
		float[] m = values;
		float x1 = m[0] * x + m[1] * y + m[2] * z;
		float y1 = m[3] * x + m[4] * y + m[5] * z;
		float z1 = m[6] * x + m[7] * y + m[8] * z;
		// Offsets are added after the matrix product and before the final clamp.
		if (m.Length == 12)
		{
			x1 += m[9];
			y1 += m[10];
			z1 += m[11];
		}

		pelvilia[0] = ColorMath2.ClampUnit(x1);
		pelvilia[1] = ColorMath2.ClampUnit(y1);
		pelvilia[2] = ColorMath2.ClampUnit(z1);
	}
}
