/*
 * A single shared instance forwards to iep.byrd.ApplyPadding when at least two values are given.
 * It then calls stack.bact as many times as MathUtil.efpg(stack.bacm(), 8) returns.
 */
using System.Collections.Generic;

internal sealed class PaddingRule : CommandBase2
{
	public static readonly PaddingRule Instance = new PaddingRule();

	public override void ApplyPadding(EvalStack stack, IList<CoordinateValue> values)
	{
		if (values.Count >= 2)
		{
			iep.byrd.ApplyPadding(stack, values);
		}
		var popCount = MathUtil.efpg(stack.bacm(), 8);
		for (int i = 0; i < popCount; i++)
		{
			stack.bact();
		}
	}
}
