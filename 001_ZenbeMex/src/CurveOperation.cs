/*
 * Turns a flat operand list into curve calls on the stack's current target, four operands per
 * curve. When the operand count is odd, the first operand is a carried coordinate that applies
 * only to the first curve and then resets to zero. Relative uses horizontal=true: the carried
 * value is the start y, and the end point moves only in x. Absolute swaps these roles. For
 * example, five operands o0 to o4 on Relative give akoj(o1,o0,o2,o3,o4,0). Fewer than four
 * leftover operands are ignored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class CurveOperation : ListVisitorBase
{
	public override void ProcessList(EvalStack stack, IList<CoordinateValue> operands)
	{
		// Without a target from bacq(), all operands are dropped.
		if (stack.bacq() == null)
		{
			return;
		}
		int index = 0;
		double first = 0.0;
		if (operands.Count % 2 == 1)
		{
			first = operands[index++].edrc();
		}
		while (index + 3 < operands.Count)
		{
			double leading = operands[index++].edrc();
			double x1 = this.horizontal ? leading : first;
			double y1 = this.horizontal ? first : leading;
			double x2 = operands[index++].edrc();
			double y2 = operands[index++].edrc();
			double last = operands[index++].edrc();
			double x3 = this.horizontal ? last : 0.0;
			double y3 = this.horizontal ? 0.0 : last;
			stack.bacq().akoj(x1, y1, x2, y2, x3, y3);
			first = 0.0;
		}
	}

	[SpecialName]
	protected override int GetMinimumCount()
	{
		return 4;
	}

	private CurveOperation(bool horizontal)
	{
		this.horizontal = horizontal;
	}

	public static readonly CurveOperation Relative = new CurveOperation(true);

	public static readonly CurveOperation Absolute = new CurveOperation(false);

	private readonly bool horizontal;
}
