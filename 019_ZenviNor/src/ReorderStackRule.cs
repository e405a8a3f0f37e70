/*
 * Acts on a reader's operand stack holding at least two items. A numeric top item n is popped and
 * the n items beneath are duplicated with Copy, so a b c with n 2 becomes a b c b' c'. An
 * out-of-range n is discarded and nothing else changes. Any other top item must be an
 * IItemVisitor; it visits and consumes the item beneath, then is pushed back.
 */
using System;
using System.Collections.Generic;

internal sealed class ReorderStackRule : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null || reader.GetItemCount() < 2)
		{
			return;
		}
		TypedValue top = reader.PopItem();
		if (top is NumericValue2 countValue)
		{
			int count = countValue.GetValue();
			if (count < 1 || count > reader.GetItemCount())
			{
				return;
			}
			Stack<TypedValue> originals = new Stack<TypedValue>();
			Stack<TypedValue> copies = new Stack<TypedValue>();
			while (count > 0)
			{
				count--;
				TypedValue value = reader.PopItem();
				originals.Push(value);
				copies.Push(value.Copy());
			}
			while (originals.Count > 0)
			{
				reader.PushItem(originals.Pop());
			}
			while (copies.Count > 0)
			{
				reader.PushItem(copies.Pop());
			}
		}
		else
		{
			if (!(top is IItemVisitor visitor))
			{
				throw new Exception(ResourceStrings2.GetString(-923441398));
			}
			visitor.Visit(reader.PopItem());
			reader.PushItem(top);
		}
	}
}
