/*
 * Serializes one document entry as binary records. WriteRecord fills a fixed-size buffer whose
 * length comes from GetRecordSize and GetBodySize, so those sizes must change together with
 * WriteBody and its helpers. WriteToStream writes the entry's own sequence of header, formula,
 * field and row records, and WriteRows adds one header and one data block per row. Published
 * entries make neither method write anything.
 */
using System;
using System.IO;
using System.Text;
internal sealed class RecordWriter6
{
	private Document4 document;

	private EntryBase entry;

	internal RecordWriter6(Document4 owner)
	{
		document = owner;
		entry = owner.Entry;
	}

	internal int GetRecordSize()
	{
		// 12 is the two 6-byte records that WriteRecord always writes first, from WriteSmallRecord
		// and WriteTypeRecord. Other kinds add nothing here because their extra data is written
		// outside this buffer.
		int size = 12;
		switch (entry.Source.GetKind())
		{
		case BuiltinKind.Sheet:
			size += document.Parts[0].GetSize();
			break;
		case BuiltinKind.Consolidation:
			size += GetBodySize();
			break;
		}
		return size;
	}

	internal int GetBodySize()
	{
		// Mirrors WriteBody: 10 for the count header, then each part's size, then 4 plus 2 per
		// item for each range, then 6 per page-item group plus 6 and the encoded length for each
		// string. Two ranges, one with 3 items and one with null items, give 10 + 10 + 4 = 24
		// before parts and page items.
		int size = 10;
		ConsolidatedView view = (ConsolidatedView)entry.Source;
		for (int i = 0; i < document.Parts.Length; i++)
		{
			size += document.Parts[i].GetSize();
		}
		for (int i = 0; i < view.Ranges.Length; i++)
		{
			size = size + 4 + ((view.Ranges[i].Items == null) ? 0 : 2 * view.Ranges[i].Items.Length);
		}
		if (view.PageItems != null)
		{
			for (int j = 0; j < view.PageItems.Length; j++)
			{
				size += 6;
				int count = view.PageItems[j].Length;
				for (int k = 0; k < count; k++)
				{
					size += 6 + StringCodec.GetEncodedLength(view.PageItems[j][k]);
				}
			}
		}
		return size;
	}

	internal void WriteRecord(ByteSink2 sink)
	{
		if (entry.IsPublished())
		{
			return;
		}
		byte[] buffer = new byte[GetRecordSize()];
		int offset = 0;
		offset += WriteSmallRecord(buffer, offset, entry.StartIndex);
		BuiltinKind kind = entry.Source.GetKind();
		offset += WriteTypeRecord(buffer, offset, kind);
		// Sheet and Consolidation go on to the layout writes below. Any other kind writes the
		// buffer, then the source's raw Data if it has any, and returns without those writes.
		switch (kind)
		{
		case BuiltinKind.Sheet:
			offset += document.Parts[0].WriteTo(buffer, offset);
			sink.Write(buffer);
			break;
		case BuiltinKind.Consolidation:
			offset += WriteBody(buffer, offset);
			sink.Write(buffer);
			break;
		default:
		{
			sink.Write(buffer);
			LinkedNameTarget target = (LinkedNameTarget)document.Entry.Source;
			if (target.Data != null)
			{
				sink.Write(target.Data);
			}
			return;
		}
		}
		Notifier layout = entry.Layout;
		// When there are no layout entries, the entry itself is written in their place.
		if (layout.Count > 0)
		{
			for (int i = 0; i < layout.Count; i++)
			{
				BlockWriter2.WriteEntry(sink, layout[i]);
			}
		}
		else
		{
			BlockWriter2.WriteEntry(sink, entry);
		}
	}

	internal void WriteToStream(MemoryStream stream)
	{
		if (entry.IsPublished())
		{
			return;
		}
		ByteSink2 sink = new ByteSink2(stream);
		// A stored signature replaces all generated records. It is written as it stands, unless
		// its first byte is 60, in which case nothing is written.
		if (entry.Signature != null)
		{
			if (entry.Signature[0] == 60)
			{
				return;
			}
			sink.Write(entry.Signature);
			return;
		}
		new SheetHeaderWriter(entry).Write(sink);
		new DimensionsWriter(entry).Write(sink);
		if (entry.Metadata != null)
		{
			foreach (CellFormula formula in entry.Metadata)
			{
				new ExtensionWriter(formula).Write(sink);
				if (formula.Tokens != null)
				{
					for (int i = 0; i < formula.Tokens.Count; i++)
					{
						Polyline polyline = formula.Tokens[i];
						new ResourceHeader(polyline).Write(sink);
						for (int j = 0; j < polyline.EnsureEntries().Count; j++)
						{
							new ImageHeader(polyline.EnsureEntries()[j]).Write(sink);
						}
					}
				}
				new SectionHeader(formula.Section).Write(sink);
				if (formula.Section.Values != null)
				{
					for (int i = 0; i < formula.Section.Values.Count; i++)
					{
						CellValue4 value = formula.Section.Values[i];
						new HeaderRecord(value).Write(sink);
						// One six-byte record is reused for every index. Only its last two bytes
						// change, holding the index cut to 16 bits, and the record is written once
						// per index.
						byte[] record = new byte[6];
						record[0] = 245;
						record[2] = 2;
						for (int j = 0; j < value.Indexes.Count; j++)
						{
							Array.Copy(BitConverter.GetBytes((ushort)(int)value.Indexes[j]), 0, record, 4, 2);
							sink.Write(record);
						}
					}
				}
				new RowEndWriter(formula).Write(sink);
			}
		}
		if (entry.Children != null)
		{
			for (int i = 0; i < entry.Children.Count; i++)
			{
				PivotField field = (PivotField)entry.Children[i];
				BinaryRecordWriter2 writer = new BinaryRecordWriter2(document, field);
				writer.WriteAll(sink);
			}
		}
		RowSet rows = entry.GetElements();
		WriteRows(sink, rows);
		sink.Write(10);
	}

	internal void WriteRows(ByteSink2 sink, RowSet rows)
	{
		if (rows == null || rows.Count == 0)
		{
			return;
		}
		// First pass: each dirty field that is shown takes one header byte, or two when it has too
		// many points, and dirty hidden fields take none. Three dirty shown fields, one of them
		// with too many points, give indexSize 4 and an 8-byte header.
		PivotField[] fields = new PivotField[entry.Children.Count];
		int indexSize = 0;
		int count = entry.GetCount();
		for (int i = 0; i < count; i++)
		{
			PivotField field = (PivotField)entry.Children[i];
			fields[i] = field;
			if (field.IsDirty())
			{
				if (field.IsShown())
				{
					indexSize++;
					if (field.HasTooManyPoints())
					{
						indexSize++;
					}
				}
			}
		}
		// The header is allocated once and reused. Bytes 2-3 hold indexSize, and each row
		// overwrites the index bytes starting again from position 0.
		byte[] header = new byte[4 + indexSize];
		Array.Copy(BitConverter.GetBytes(indexSize), 0, header, 2, 2);
		header[0] = 200;
		byte[] data = null;
		foreach (CellValue5[] row in rows)
		{
			// Values of fields that are not dirty go into the data block, which is sized first:
			// null or Null takes 4 bytes, String 6 plus its encoded length, Bool and Error 6, and
			// other kinds 12.
			int dataSize = 0;
			int position = 0;
			for (int i = 0; i < row.Length; i++)
			{
				if (fields[i].IsDirty())
				{
					if (!fields[i].IsShown())
					{
						// Dirty fields that are not shown take no header bytes.
					}
					else if (fields[i].HasTooManyPoints())
					{
						Array.Copy(BitConverter.GetBytes((ushort)row[i].GetIndex()), 0, header, 4 + position, 2);
						position += 2;
					}
					else
					{
						header[4 + position] = (byte)row[i].GetIndex();
						position++;
					}
				}
				else if (row[i] == null)
				{
					dataSize += 4;
				}
				else
				{
					switch (row[i].GetKind())
					{
					case ValueKind6.Null:
						dataSize += 4;
						break;
					case ValueKind6.String:
						dataSize += 6 + StringCodec.GetEncodedLength(row[i].GetString());
						break;
					case ValueKind6.Bool:
						dataSize += 6;
						break;
					case ValueKind6.Error:
						dataSize += 6;
						break;
					default:
						dataSize += 12;
						break;
					}
				}
			}
			sink.Write(header);
			// The data buffer is reused and only ever grows. dataSize is passed along with it, so
			// the sink is told how much of it belongs to this row.
			if (data == null || data.Length < dataSize)
			{
				data = new byte[dataSize];
			}
			int offset = 0;
			for (int i = 0; i < row.Length; i++)
			{
				if (!fields[i].IsDirty())
				{
					if (row[i] == null)
					{
						offset += BinaryRecordWriter2.WriteEndTag(data, offset);
					}
					else
					{
						switch (row[i].GetKind())
						{
						case ValueKind6.Null:
							offset += BinaryRecordWriter2.WriteEndTag(data, offset);
							break;
						case ValueKind6.String:
							offset += BinaryRecordWriter2.WriteString(data, offset, row[i].GetString());
							break;
						case ValueKind6.DateTime:
							offset += BinaryRecordWriter2.WriteDateTime(data, offset, row[i].GetDateTime());
							break;
						case ValueKind6.Bool:
							offset += BinaryRecordWriter2.WriteBool(data, offset, row[i].GetBool());
							break;
						case ValueKind6.Double:
							offset += BinaryRecordWriter2.WriteDouble(data, offset, row[i].GetDouble());
							break;
						case ValueKind6.Error:
							offset += BinaryRecordWriter2.WriteByte(data, offset, row[i].GetErrorCode());
							break;
						}
					}
				}
			}
			sink.Write(data, dataSize);
		}
	}

	/// <summary>
	/// Writes the count header, every part, the range entries and, if present, the page-item string
	/// table, in that order, and returns the number of bytes written.
	/// </summary>
	internal int WriteBody(byte[] buffer, int offset)
	{
		ConsolidatedView view = (ConsolidatedView)entry.Source;
		int start = offset;
		offset += WriteCountHeader(buffer, offset, view);
		for (int i = 0; i < document.Parts.Length; i++)
		{
			offset += document.Parts[i].WriteTo(buffer, offset);
		}
		offset += WriteFormatEntries(buffer, offset, view);
		if (view.PageItems != null)
		{
			offset += WriteStringTable(buffer, offset, view.PageItems);
		}
		return offset - start;
	}

	internal int WriteCountHeader(byte[] buffer, int offset, ConsolidatedView view)
	{
		// Low bits carry the page item count, bit 15 the auto-page flag. A null PageItems counts
		// as zero, as in GetBodySize.
		short flags = (short)(((view.PageItems == null) ? 0 : view.PageItems.Length) | (view.HasAutoPage ? 32768 : 0));
		buffer[offset++] = 208;
		buffer[offset++] = 0;
		buffer[offset++] = 6;
		buffer[offset++] = 0;
		// The range count is written twice as 16-bit values, followed by the flags, which makes 10
		// bytes together with the four prefix bytes.
		Array.Copy(BitConverter.GetBytes((short)view.Ranges.Length), 0, buffer, offset, 2);
		Array.Copy(BitConverter.GetBytes((short)view.Ranges.Length), 0, buffer, offset + 2, 2);
		Array.Copy(BitConverter.GetBytes(flags), 0, buffer, offset + 4, 2);
		return 10;
	}

	/// <summary>
	/// Each range gets a two-byte tag, then a 16-bit length equal to twice its item count (0 when
	/// the items are null), then each item as 16 bits.
	/// </summary>
	internal int WriteFormatEntries(byte[] buffer, int offset, ConsolidatedView view)
	{
		int start = offset;
		for (int i = 0; i < view.Ranges.Length; i++)
		{
			buffer[offset++] = 210;
			buffer[offset++] = 0;
			if (view.Ranges[i].Items == null)
			{
				buffer[offset++] = 0;
				buffer[offset++] = 0;
			}
			else
			{
				int count = view.Ranges[i].Items.Length;
				Array.Copy(BitConverter.GetBytes((short)(count * 2)), 0, buffer, offset, 2);
				offset += 2;
				for (int j = 0; j < count; j++)
				{
					Array.Copy(BitConverter.GetBytes((short)view.Ranges[i].Items[j]), 0, buffer, offset, 2);
					offset += 2;
				}
			}
		}
		return offset - start;
	}

	/// <summary>
	/// Each group gets an index record holding its string count, followed by its strings.
	/// </summary>
	internal int WriteStringTable(byte[] buffer, int offset, string[][] table)
	{
		int start = offset;
		for (int i = 0; i < table.Length; i++)
		{
			int count = table[i].Length;
			offset += WriteIndexRecord(buffer, offset, count);
			for (int j = 0; j < count; j++)
			{
				offset += BinaryRecordWriter2.WriteString(buffer, offset, table[i][j]);
			}
		}
		return offset - start;
	}

	internal static int WriteIndexRecord(byte[] buffer, int offset, int value)
	{
		buffer[offset++] = 209;
		buffer[offset++] = 0;
		buffer[offset++] = 2;
		buffer[offset++] = 0;
		Array.Copy(BitConverter.GetBytes((short)value), 0, buffer, offset, 2);
		return 6;
	}

	/// <summary>
	/// Like WriteIndexRecord and WriteTypeRecord, writes a fixed four-byte prefix and then the
	/// value cut to 16 bits, so 70000 is stored as 4464. It always returns 6.
	/// </summary>
	internal static int WriteSmallRecord(byte[] buffer, int offset, int value)
	{
		buffer[offset++] = 213;
		buffer[offset++] = 0;
		buffer[offset++] = 2;
		buffer[offset++] = 0;
		Array.Copy(BitConverter.GetBytes((short)value), 0, buffer, offset, 2);
		return 6;
	}

	/// <summary>
	/// The kind is cast to byte before it is widened, so only its low 8 bits are kept.
	/// </summary>
	internal static int WriteTypeRecord(byte[] buffer, int offset, BuiltinKind kind)
	{
		buffer[offset++] = 227;
		buffer[offset++] = 0;
		buffer[offset++] = 2;
		buffer[offset++] = 0;
		Array.Copy(BitConverter.GetBytes((short)(byte)kind), 0, buffer, offset, 2);
		return 6;
	}
}
