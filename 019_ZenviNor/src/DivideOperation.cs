/*
 * Replaces the top two numeric stack items with their quotient, with the top item as the divisor:
 * 6 with 2 on top yields 3.
 */
using System;

internal sealed class DivideOperation : NamedReference
{
	internal override void Accept(DocumentReader3 postscriptStack)
	{
		if (postscriptStack == null)
		{
			return;
		}
		// With fewer than two items, the stack is left untouched and no error is raised.
		if (postscriptStack.GetItemCount() < 2)
		{
			return;
		}
		if (!TypedValue.TryGetDouble(postscriptStack.PopItem(), out double result))
		{
			throw new Exception(ResourceStrings2.GetString(-923436213));
		}
		if (!TypedValue.TryGetDouble(postscriptStack.PopItem(), out double result2))
		{
			throw new Exception(ResourceStrings2.GetString(-923436213));
		}
		// This test rejects both a zero divisor and NaN. Both operands have already been popped
		// when it throws.
		if (result > 0.0 || result < 0.0)
		{
			postscriptStack.PushItem(new DoubleValue(result2 / result));
			return;
		}
		throw new Exception(ResourceStrings2.GetString(-923436213));
	}
}
