/*
 * Blends two measure contexts using the larger of their fbzl counts and lt's avpy minus rt's.
 * Order reports 4.
 */
using System;
internal sealed class MaximumCombiner : BinaryOperatorBase
{

	public MaximumCombiner()
	{
	}

	protected override FieldResult Blend(MeasureContext lt, MeasureContext rt)
	{
		int itemsCount = Math.Max(lt.fbzl(), rt.fbzl());
		return MeasureContext.fbzh(lt, rt, lt.avpy() - rt.avpy(), itemsCount);
	}

	internal override int Order()
	{
		return 4;
	}
}
