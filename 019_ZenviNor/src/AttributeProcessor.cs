/*
 * Pushes the current context's attribute onto the reader as one array value: the attribute name as
 * a text key first, then any values it carries. A null reader or context pushes nothing.
 */
using System.Collections.Generic;

internal sealed class AttributeProcessor : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null || reader.GetCurrentContext() == null)
		{
			return;
		}
		List<TypedValue> values = new List<TypedValue>
		{
			new TextValueKey(reader.GetCurrentContext().GetAttribute().GetName())
		};
		if (reader.GetCurrentContext().GetAttribute().GetValues() != null && reader.GetCurrentContext().GetAttribute().GetValues().Length != 0)
		{
			values.AddRange(reader.GetCurrentContext().GetAttribute().GetValues());
		}
		reader.PushItem(new ArrayValue(values.ToArray()));
	}
}
