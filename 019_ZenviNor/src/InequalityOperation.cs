/*
 * Pops two values and pushes whether they differ under !=. A null reader does nothing, and fewer
 * than two items throws.
 */
using System;
internal sealed class InequalityOperation : NamedReference
{
	internal override void Accept(DocumentReader3 A_1)
	{
		DocumentReader3 n = A_1;
		if (n == null)
		{
			return;
		}
		if (n.GetItemCount() < 2)
		{
			throw new Exception(ResourceStrings2.GetString(-923437838));
		}
		TypedValue value = n.PopItem();
		TypedValue value2 = n.PopItem();
		n.PushItem(new BooleanValue(value != value2));
	}
}
