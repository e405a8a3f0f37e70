/*
 * Orders 3D vectors by X, then Y, then Z. Coordinates within the tolerance Weight of each other,
 * 0.001 by default, count as equal.
 */
using System;

internal sealed class ToleranceComparer2 : ComparerBase<Vector3D2>
{
	public ToleranceComparer2(double defaultPrecision = 0.001)
	{
		Weight = defaultPrecision;
	}

	public override int Compare(Vector3D2 a, Vector3D2 b)
	{
		double difference = a.GetX() - b.GetX();
		// With Weight 0.001, X values of 1.0005 and 1.0 tie, so Y decides.
		if (Math.Abs(difference) > Weight)
		{
			return Math.Sign(difference);
		}
		difference = a.GetY() - b.GetY();
		if (Math.Abs(difference) > Weight)
		{
			return Math.Sign(difference);
		}
		difference = a.GetZ() - b.GetZ();
		if (Math.Abs(difference) > Weight)
		{
			return Math.Sign(difference);
		}
		return 0;
	}
}
