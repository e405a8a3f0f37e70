/*
 * Multiplies two measured numbers and keeps the larger precision of the two.
 */
using System;

internal sealed class MultiplyOperator : BinaryOperatorBase
{
	public MultiplyOperator()
	{
	}
	protected override FieldResult Multiply(MeasureContext left, MeasureContext right)
	{
		// Example: precisions 2 and 0 give 2.
		int precision = Math.Max(left.GetPrecision(), right.GetPrecision());
		return MeasureContext.CreateResult(left, right, left.GetNumber() * right.GetNumber(), precision);
	}
	internal override int Arity
	{
		get
		{
			return 3;
		}
	}
}
