/*
 * Pops four floats off the reader's stack and sets them as the current context's bounds, in the
 * order they were pushed.
 */
using System;

internal sealed class ColorReader : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader != null)
		{
			// The reader throws if fewer than four items exist or any popped item is not a float,
			// and items already popped stay removed.
			if (reader.GetItemCount() < 4)
			{
				throw new Exception(ResourceStrings2.GetString(-923437748));
			}
			if (!TypedValue.TryGetFloat(reader.PopItem(), out var first))
			{
				throw new Exception(ResourceStrings2.GetString(-923437748));
			}
			if (!TypedValue.TryGetFloat(reader.PopItem(), out var second) || !TypedValue.TryGetFloat(reader.PopItem(), out var third) || !TypedValue.TryGetFloat(reader.PopItem(), out var fourth))
			{
				throw new Exception(ResourceStrings2.GetString(-923437748));
			}
			reader.GetCurrentContext().SetBounds(new FloatRect(fourth, third, second, first));
		}
	}
}
