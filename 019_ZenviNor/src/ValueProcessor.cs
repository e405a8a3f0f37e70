/*
 * Pops one item from the reader and stores it as an int in the reader's current context. It throws
 * when no item is left or the item is not an int.
 */
using System;

internal sealed class ValueProcessor : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		// With no reader or no current context, nothing is popped and no error is raised.
		if (reader != null && reader.GetCurrentContext() != null)
		{
			if (reader.GetItemCount() < 1)
			{
				throw new Exception(ResourceStrings2.GetString(-923432655));
			}
			if (!TypedValue.TryGetInt(reader.PopItem(), out int value))
			{
				throw new Exception(ResourceStrings2.GetString(-923432655));
			}
			reader.GetCurrentContext().SetValue(value);
		}
	}
}
