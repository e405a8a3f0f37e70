/*
 * Compares two numeric operands and yields a BoolResult that is true only when the first number is
 * strictly greater; Kind reports 6.
 */
using System.Runtime.CompilerServices;

internal sealed class GreaterThanComparer : ComparerBase2
{
	protected override FieldValueBase CompareGreater(NumericFormat d, NumericFormat e)
	{
		return new BoolResult(d.GetNumber() > e.GetNumber());
	}

	[SpecialName]
	internal override int Kind()
	{
		return 6;
	}
}
