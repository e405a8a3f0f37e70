/*
 * Length operations for LengthBase: adding a plain offset, dividing by a count, a zero value, and
 * a minimum count of at least 2.
 */
using System;

internal sealed class LengthArithmetic : LengthBase
{
	public LengthArithmetic()
	{
	}

	protected override Length AddOffset(Length d, double e)
	{
		return new Length(d.ezbl() + e);
	}

	protected override int MinimumTwo(int d, Context e)
	{
		return Math.Max(base.MinimumTwo(d, e), 2);
	}

	protected override Length Divide(Length d, int e)
	{
		// Values that fail ezbj divide to the zero value.
		if (!d.ezbj())
		{
			return Length.ezbi;
		}
		return new Length(d.ezbl() / (double)e);
	}

	protected override Length Zero()
	{
		return Length.ezbi;
	}

	protected override bool IsFixed()
	{
		return false;
	}
}
