/*
 * Counts the items above the nearest SentinelValue and pushes that count, leaving the items and
 * the sentinel in place.
 */
using System.Collections.Generic;

internal sealed class StackCollector : NamedReference
{
	internal override void Accept(DocumentReader3 postscriptStack)
	{
		if (postscriptStack == null)
		{
			return;
		}
		Stack<TypedValue> stack = new Stack<TypedValue>();
		TypedValue item = postscriptStack.PopItem();
		stack.Push(item);
		// With sentinel, a, b (b on top), the loop pops b, a and the sentinel, and num ends at 2.
		// The items are restored in order, then 2 is pushed.
		int num = 0;
		while (!(item is SentinelValue))
		{
			item = postscriptStack.PopItem();
			stack.Push(item);
			num++;
		}
		while (stack.Count > 0)
		{
			postscriptStack.PushItem(stack.Pop());
		}
		postscriptStack.PushItem(new NumericValue2(num));
	}
}
