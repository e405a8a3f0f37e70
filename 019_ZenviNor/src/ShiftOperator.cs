/*
 * Replaces the top two reader items with one shifted number. The first item popped is the shift
 * count and the second is the value, and a negative count shifts right, so value 20 with count -2
 * gives 5.
 */
using System;

internal sealed class ShiftOperator : NamedReference
{
	internal override void Accept(DocumentReader3 expressionToPatch)
	{
		if (expressionToPatch == null)
		{
			return;
		}
		if (expressionToPatch.GetItemCount() < 2)
		{
			throw new Exception(ResourceStrings2.GetString(-923441518));
		}
		TypedValue abstractValue = expressionToPatch.PopItem();
		TypedValue abstractValue2 = expressionToPatch.PopItem();
		// Both items are already popped when a non-numeric one makes this throw.
		bool flag = abstractValue2 is NumericValue2;
		if (flag)
		{
			bool flag2 = abstractValue is NumericValue2;
			if (flag2)
			{
				if (((NumericValue2)abstractValue).GetValue() < 0)
				{
					expressionToPatch.PushItem(new NumericValue2(((NumericValue2)abstractValue2).GetValue() >> -((NumericValue2)abstractValue).GetValue()));
				}
				else
				{
					expressionToPatch.PushItem(new NumericValue2(((NumericValue2)abstractValue2).GetValue() << ((NumericValue2)abstractValue).GetValue()));
				}
				return;
			}
		}
		throw new Exception(ResourceStrings2.GetString(-923441518));
	}
}
