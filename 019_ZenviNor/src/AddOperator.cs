/*
 * Replaces the top two stack items with their merge when both are weighted nodes; a null reader is
 * ignored, and too few items or any other types throw.
 */
using System;

internal sealed class AddOperator : NamedReference
{
	internal override void Accept(DocumentReader3 stream)
	{
		if (stream == null)
		{
			return;
		}
		if (stream.GetItemCount() < 2)
		{
			throw new Exception(ResourceStrings2.GetString(-923442333));
		}
		TypedValue item = stream.PopItem();
		TypedValue item2 = stream.PopItem();
		if (item is IWeightedNode first && item2 is IWeightedNode second)
		{
			stream.PushItem(first.Merge(second));
			return;
		}
		// Both items are already popped here, so a type mismatch leaves the stack two items
		// shorter.
		throw new Exception(ResourceStrings2.GetString(-923442333));
	}
}
