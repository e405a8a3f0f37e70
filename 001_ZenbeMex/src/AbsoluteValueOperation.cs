/*
 * Returns the absolute value of its single argument as a result that keeps the argument's
 * decimal-place count when it is a MeasureContext, or zero places otherwise, and only supports
 * Number mode.
 */
using System;

internal sealed class AbsoluteValueOperation : BinaryOperatorBase2
{
	public AbsoluteValueOperation()
	{
	}

	protected override FieldResult Evaluate(ArgumentList2 args)
	{
		MeasureContext measure = args[0] as MeasureContext;
		int decimals = ((measure != null) ? measure.GetDecimalPlaces() : 0);
		double value = Math.Abs(args[0].ToDouble());
		return MeasureContext.CreateResult(args[0], value, decimals);
	}

	protected override int MinArgumentCount => 1;

	protected override int MaxArgumentCount => 1;

	protected override bool SupportsMode(ModeFlag2 mode)
	{
		return mode == ModeFlag2.Number;
	}
}
