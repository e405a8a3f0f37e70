/*
 * Gives field elements two default routines that walk the bits of a number derived from
 * GetFieldSize from the top bit down, combining SquarePow and Multiply at each step.
 */
using System;

internal abstract class FieldElementBase : FieldElement2
{
	public virtual FieldElement2 SquareRoot()
	{
		int num = GetFieldSize();
		if ((num & 1) == 0)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188355849));
		}
		// For an odd size m, n is (m + 1) / 2; m = 5 gives n = 3 and one loop pass, in which the
		// odd bit adds the extra SquarePow(2) and Multiply(this).
		int num2 = (num + 1) >> 1;
		int num3 = 31 - BitOps.CountLeadingZeros(num2);
		int num4 = 1;
		FieldElement2 val = this;
		while (num3 > 0)
		{
			val = val.SquarePow(num4 << 1).Multiply(val);
			num4 = num2 >> --num3;
			if ((num4 & 1) != 0)
			{
				val = val.SquarePow(2).Multiply(this);
			}
		}
		return val;
	}

	public virtual bool HasSquareRoot()
	{
		return false;
	}

	public virtual int LegendreSymbol()
	{
		int num = GetFieldSize();
		int num2 = 31 - BitOps.CountLeadingZeros(num);
		int num3 = 1;
		FieldElement2 result = this;
		while (num2 > 0)
		{
			result = result.SquarePow(num3).Multiply(result);
			num3 = num >> --num2;
			if ((num3 & 1) != 0)
			{
				result = result.Square().Multiply(this);
			}
		}
		// Any result other than zero or one throws.
		if (result.IsZero())
		{
			return 0;
		}
		if (result.IsOne())
		{
			return 1;
		}
		throw new InvalidOperationException(StringPool.Lookup(-188355873));
	}
}
