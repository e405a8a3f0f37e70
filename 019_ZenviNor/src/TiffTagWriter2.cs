/*
 * Base for converters that write a NodeBase5 as a named element and read it back; subclasses
 * supply the element name, the value writing and the entry creation. WriteTo adds the label
 * attribute only when the label is non-empty, between the start element and the subclass value.
 * ReadFrom restores the label from the same attribute key and copies the extended-data pairs only
 * when the subclass created an entry.
 */
using System.Collections.Generic;

internal abstract class TiffTagWriter2
{
	public abstract bool CanHandle(NodeBase5 node);

	public void WriteTo(NodeBase5 content, StreamRenderContext htmlElement)
	{
		htmlElement.GetLayerRenderer().WriteStartElement(GetElementName());
		if (!string.IsNullOrEmpty(content.GetLabel()))
		{
			htmlElement.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923390562), content.GetLabel());
		}
		WriteValue(content, htmlElement);
		htmlElement.GetLayerRenderer().WriteEntries(content.GetExtendedData());
	}

	public bool MatchesName(string tag)
	{
		// string.Equals here is an ordinal, case-sensitive comparison with the subclass's element
		// name.
		return tag.Equals(GetElementName());
	}

	public NodeBase5 ReadFrom(ScopedValueReader node)
	{
		NodeBase5 entry = CreateEntry(node);
		if (entry != null)
		{
			string value;
			if (node.TryGetString(ResourceStrings2.GetString(-923390562), out value) && !string.IsNullOrEmpty(value))
			{
				entry.SetLabel(value);
			}
			Dictionary<string, string> dictionary;
			if (node.TryGetDictionary(ResourceStrings2.GetString(-923341776), out dictionary))
			{
				foreach (KeyValuePair<string, string> item in dictionary)
				{
					entry.GetExtendedData().Add(item.Key, item.Value);
				}
			}
		}
		return entry;
	}

	protected abstract void WriteValue(NodeBase5 content, StreamRenderContext slice);

	protected abstract NodeBase5 CreateEntry(ScopedValueReader node);

	protected abstract string GetElementName();
}
