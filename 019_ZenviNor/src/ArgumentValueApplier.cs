/*
 * Pops the reader's top item and pushes its entries as a new scope; a null or empty reader is
 * ignored, and any item that is not a property dictionary throws.
 */
using System;

internal sealed class ArgumentValueApplier : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}
		if (reader.GetItemCount() < 1)
		{
			return;
		}
		TypedValue value = reader.PopItem();
		if (!(value is PropertyDictionary))
		{
			throw new Exception(ResourceStrings2.GetString(-923441433));
		}
		reader.PushScope(((PropertyDictionary)value).GetEntries());
	}
}
