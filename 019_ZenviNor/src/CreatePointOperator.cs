/*
 * Stack operator that pops two numbers, each a NumericValue2 or a DoubleValue, and adds them as a
 * point to the reader's current context.
 */
using System;

internal sealed class CreatePointOperator : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}
		if (reader.GetItemCount() < 2)
		{
			throw new Exception(ResourceStrings2.GetString(-923438418));
		}
		TypedValue val = reader.PopItem();
		// The first item popped becomes Y and the second becomes X. Both are popped before either
		// is type-checked, so a rejected operand still leaves the stack two items shorter.
		TypedValue val2 = reader.PopItem();
		double num;
		if (val2 is NumericValue2 val3)
		{
			num = val3.GetValue();
		}
		else if (val2 is DoubleValue val4)
		{
			num = val4.Magnitude();
		}
		else
		{
			throw new Exception(ResourceStrings2.GetString(-923438418));
		}
		double num2;
		if (val is NumericValue2 val5)
		{
			num2 = val5.GetValue();
		}
		else if (val is DoubleValue val6)
		{
			num2 = val6.Magnitude();
		}
		else
		{
			throw new Exception(ResourceStrings2.GetString(-923438418));
		}
		reader.GetCurrentContext().AddPoint(new Vector3D2(num, num2));
	}
}
