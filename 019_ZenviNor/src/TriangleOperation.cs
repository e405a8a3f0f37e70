/*
 * Pops six numbers and passes them as three Vector3D2 pairs to the current context's cqre. Items
 * come off in reverse order, so pushing 1,2,3,4,5,6 gives (1,2), (3,4) and (5,6). Each item may be
 * a NumericValue2 or a DoubleValue, read through Magnitude. Any other type throws, and so do fewer
 * than six items, while a null reader does nothing.
 */
using System;
internal sealed class TriangleOperation : NamedReference
{
	internal override void Accept(DocumentReader3 A_1)
	{
		DocumentReader3 n = A_1;
		if (n == null)
		{
			return;
		}
		if (n.GetItemCount() < 6)
		{
			throw new Exception(ResourceStrings2.GetString(-923436800));
		}
		TypedValue value = n.PopItem();
		TypedValue aA = n.PopItem();
		TypedValue aA2 = n.PopItem();
		TypedValue aA3 = n.PopItem();
		TypedValue aA4 = n.PopItem();
		TypedValue aA5 = n.PopItem();
		double d;
		// All six items are already popped when a type check throws, so a failed call leaves the
		// stack six items shorter.
		if (aA5 is NumericValue2)
		{
			d = ((NumericValue2)aA5).GetValue();
		}
		else
		{
			if (!(aA5 is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923436800));
			}
			d = ((DoubleValue)aA5).Magnitude();
		}
		double d2;
		if (aA4 is NumericValue2)
		{
			d2 = ((NumericValue2)aA4).GetValue();
		}
		else
		{
			if (!(aA4 is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923436800));
			}
			d2 = ((DoubleValue)aA4).Magnitude();
		}
		double d3;
		if (aA3 is NumericValue2)
		{
			d3 = ((NumericValue2)aA3).GetValue();
		}
		else
		{
			if (!(aA3 is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923436800));
			}
			d3 = ((DoubleValue)aA3).Magnitude();
		}
		double d4;
		if (aA2 is NumericValue2)
		{
			d4 = ((NumericValue2)aA2).GetValue();
		}
		else
		{
			if (!(aA2 is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923436800));
			}
			d4 = ((DoubleValue)aA2).Magnitude();
		}
		double d5;
		if (aA is NumericValue2)
		{
			d5 = ((NumericValue2)aA).GetValue();
		}
		else
		{
			if (!(aA is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923436800));
			}
			d5 = ((DoubleValue)aA).Magnitude();
		}
		double d6;
		if (value is NumericValue2)
		{
			d6 = ((NumericValue2)value).GetValue();
		}
		else
		{
			if (!(value is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923436800));
			}
			d6 = ((DoubleValue)value).Magnitude();
		}
		n.GetCurrentContext().cqre(new Vector3D2(d, d2), new Vector3D2(d3, d4), new Vector3D2(d5, d6));
	}
}
