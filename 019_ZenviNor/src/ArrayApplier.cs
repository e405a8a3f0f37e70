/*
 * Gathers values from the reader's item stack into the entries of the context part selected by the
 * opacity value's name, and skips this when no context or part exists.
 */
using System;

internal sealed class ArrayApplier : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader != null && reader.GetCurrentContext() != null)
		{
			reader.GetCurrentContext().SelectPart(new OpacityValue().GetName(), null);
			if (reader.GetCurrentContext().GetPart() != null)
			{
				int count = reader.GetCurrentContext().GetPart().GetEntryCount();
				if (reader.GetItemCount() < count)
				{
					throw new Exception(ResourceStrings2.GetString(-923432467));
				}
				TypedValue[] array = new TypedValue[count];
				// Filling from the end keeps the order in which the items were pushed, so the item
				// pushed first lands at index 0.
				for (int i = count - 1; i >= 0; i--)
				{
					array[i] = reader.PopItem();
				}
				reader.GetCurrentContext().GetPart().SetEntries(array);
			}
		}
	}
}
