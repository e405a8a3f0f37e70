/*
 * Writes an entry's grid of cell values as one XML document. The root element carries the main and
 * relationship namespace declarations and, when there are rows, a row count. Each row becomes a
 * child element. Each cell inside a row becomes an element named for its value kind, with the text
 * form of the value held in an attribute. Numbers, indexes and dates are written in
 * culture-independent form.
 */
using System;
using System.Diagnostics;
using System.Globalization;

internal sealed class ElementWriter : WriterBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private EntryBase entry;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private BuildContext context;

	internal ElementWriter(BuildContext context, EntryBase entry)
	{
		this.context = context;
		this.entry = entry;
	}

	internal override void WriteContent(MarkupWriter writer)
	{
		// When the workbook options report skipping, the method writes nothing at all, not even
		// the XML declaration or the root element.
		if (entry.Document.Workbook.GetSettings().Options.IsSkipped())
		{
			return;
		}
		writer.WriteStartDocument(true);
		writer.WriteStartElement(StringPool.Lookup(-187993177));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), context.Namespaces.GetMainNamespace());
		// Declares the relationship namespace on the root under the prefix that row elements also
		// use.
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187705481), (string)null, context.Namespaces.GetRelationshipNamespace());
		// A null or empty element list gives an empty root element with no count attribute.
		if (entry.Elements != null && entry.Elements.Count > 0)
		{
			int count = entry.Elements.Count;
			writer.WriteAttributeString(StringPool.Lookup(-187909238), ColorCodec.IntToText(count));
			for (int i = 0; i < count; i++)
			{
				writer.WriteStartElement(StringPool.Lookup(-187705481));
				CellValue5[] row = entry.Elements[i];
				for (int j = 0; j < row.Length; j++)
				{
					CellValue5 value = row[j];
					// A null cell and a cell of kind Null both produce the same empty element.
					// This keeps every later cell in the row at its original position.
					if (value == null)
					{
						writer.WriteElementString(StringPool.Lookup(-187799222), (string)null);
						continue;
					}
					// Kinds not matched below write nothing, so such a cell drops out of the row
					// and the cells after it shift left.
					switch (value.GetKind())
					{
					case ValueKind6.Null:
						writer.WriteElementString(StringPool.Lookup(-187799222), (string)null);
						break;
					case ValueKind6.Number:
						WriteValueElement(writer, StringPool.Lookup(-188017608), ColorCodec.DoubleToText(value.GetDouble()));
						break;
					case ValueKind6.String:
						WriteValueElement(writer, StringPool.Lookup(-187799214), value.GetString());
						break;
					case ValueKind6.Boolean:
						WriteValueElement(writer, StringPool.Lookup(-187720321), value.GetBoolean() ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598));
						break;
					case ValueKind6.Index:
						WriteValueElement(writer, StringPool.Lookup(-187886137), ColorCodec.IntToText(value.GetInt()));
						break;
					case ValueKind6.Error:
						WriteValueElement(writer, StringPool.Lookup(-188014681), value.GetString());
						break;
					case ValueKind6.DateTime:
						// Formatting with InvariantCulture keeps the date text the same whatever
						// the current thread culture is.
						string text = value.GetDateTime().ToString(StringPool.Lookup(-187994019), CultureInfo.InvariantCulture);
						WriteValueElement(writer, StringPool.Lookup(-187799174), text);
						break;
					}
				}
				writer.WriteEndElement();
			}
		}
		writer.WriteEndElement();
		writer.WriteEndDocument();
		writer.Flush();
	}

	private void WriteValueElement(MarkupWriter writer, string name, string value)
	{
		writer.WriteStartElement(name);
		writer.WriteAttributeString(StringPool.Lookup(-187799614), value);
		writer.WriteEndElement();
	}
}
