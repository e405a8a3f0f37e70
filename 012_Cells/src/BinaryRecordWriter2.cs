/*
 * Serializes one field's cached values and grouping settings as a stream of small tagged binary
 * records. WriteAll is the entry point: it writes a header and colour table, then either extension
 * and resource records or buffers of typed value records. For each buffer, one size helper sums
 * GetItemSize over a value list, and WriteItems then fills that buffer from offset 0 with the
 * static Write* methods. Each size in GetItemSize must equal the count its writer returns, or the
 * buffer will be too short or leave a trailing gap.
 */
using System;

// A class for writing pivot cache records
internal sealed class BinaryRecordWriter2
{
	private Document4 document;

	private EntryBase entry;
	private PivotField field;
	/// <summary>
	/// Copies of field.Grouping and field.Points taken in the constructor; WriteAll and the size
	/// helpers read these, not the field.
	/// </summary>
	internal ReportSettings settings;
	internal ColumnDefs points;

	// Constructors
	internal BinaryRecordWriter2(Document4 document, PivotField field)
	{
		this.document = document;
		entry = document.Entry;
		this.field = field;
		points = field.Points;
		settings = field.Grouping;
	}

	/// <summary>
	/// Utility function to return the data size of the data records cache
	/// </summary>
	private int GetCacheSize()
	{
		// A null points list counts as zero bytes, so WriteAll would write an empty array.
		int num = 0;
		if (points == null)
		{
			return num;
		}
		foreach (ColumnDef item in points)
		{
			num += GetItemSize(item);
		}
		return num;
	}

	/// <summary>
	/// Utility function to return the data size of an array or data records
	/// </summary>
	private int GetSize(ColumnDefs items)
	{
		int num = 0;
		if (items == null)
		{
			return num;
		}
		foreach (ColumnDef item in items)
		{
			num += GetItemSize(item);
		}
		return num;
	}

	/// <summary>
	/// Utility function to return the data size of the settings entries
	/// </summary>
	private int GetEntriesSize()
	{
		int num = 0;
		// Needs settings to be non-null; only Entries is checked for null here.
		if (settings.Entries == null)
		{
			return num;
		}
		foreach (ColumnDef item in settings.Entries)
		{
			num += GetItemSize(item);
		}
		return num;
	}

	private int GetItemSize(ColumnDef item)
	{
		// Byte counts match the record writers below. For example, an Empty, Double and Int16 list
		// sums to 4 + 12 + 6 = 22. A null or empty string costs 7 bytes, matching WriteString's
		// early return.
		return item.GetKind() switch
		{
			ValueKind6.Empty => 4, 
			ValueKind6.DateTime => 12, 
			ValueKind6.Boolean => 6, 
			ValueKind6.Int16 => 6, 
			ValueKind6.String => string.IsNullOrEmpty(item.GetString()) ? 7 : 6 + StringCodec.GetByteCount(item.GetString()), 
			ValueKind6.Byte => 6, 
			ValueKind6.Double => 12, 
			_ => 4, 
		};
	}

	// Writing to stream
	// Function to write one single record

	internal int WriteHeader(byte[] buffer, int offset)
	{
		buffer[offset] = 249;
		buffer[offset + 1] = 0;
		// The length field counts the 4-byte count block plus the raw data. With 10 raw bytes it
		// holds 14, and the method returns 18.
		Array.Copy(BitConverter.GetBytes((short)(4 + field.RawData.Length)), 0, buffer, offset + 2, 2);
		offset += 4;
		Array.Copy(BitConverter.GetBytes((short)field.RawData.Length), 0, buffer, offset, 2);
		Array.Copy(BitConverter.GetBytes((short)field.Polylines.Count), 0, buffer, offset + 2, 2);
		offset += 4;
		Array.Copy(field.RawData, 0, buffer, offset, field.RawData.Length);
		return 8 + field.RawData.Length;
	}

	internal int WriteFrameInfo(byte[] buffer, int offset, int value)
	{
		buffer[offset] = 246;
		buffer[offset + 1] = 0;
		buffer[offset + 2] = 8;
		offset += 3;
		buffer[offset++] = 0;
		buffer[offset++] = 0;
		buffer[offset++] = 0;
		// The value is truncated to a short and sits after three zero bytes. The record always
		// totals 12 bytes.
		Array.Copy(BitConverter.GetBytes((short)value), 0, buffer, offset, 2);
		offset += 2;
		buffer[offset++] = byte.MaxValue;
		buffer[offset++] = byte.MaxValue;
		buffer[offset++] = 0;
		buffer[offset] = 0;
		return 12;
	}

	internal void WriteItems(byte[] buffer, ColumnDefs items)
	{
		// Writing starts at offset 0, so the buffer must be sized by the size helper for the same
		// list. Kinds not listed in the switch write nothing.
		int num = 0;
		foreach (ColumnDef item in items)
		{
			switch (item.GetKind())
			{
			case ValueKind6.Empty:
				num += WriteEndTag(buffer, num);
				break;
			case ValueKind6.DateTime:
				num += WriteDateTime(buffer, num, item.GetDateTime());
				break;
			case ValueKind6.Int16:
				num += WriteInt16(buffer, num, item.GetInt16());
				break;
			case ValueKind6.Boolean:
				num += WriteBool(buffer, num, item.GetBoolean());
				break;
			case ValueKind6.String:
				num += WriteString(buffer, num, item.GetString());
				break;
			case ValueKind6.Byte:
				num += WriteTaggedByte(buffer, num, item.GetByte());
				break;
			case ValueKind6.Double:
				num += WriteDouble(buffer, num, item.GetDouble());
				break;
			}
		}
	}

	internal void WriteAll(ByteSink2 sink)
	{
		new HeaderRecord2(field).Write(sink);
		new ColorTableWriter(field.Level).Write(sink);
		byte[] array;
		// The payload path returns early, so it never writes value records or the layout.
		if (field.HasPayload())
		{
			new ExtensionWriter(field).Write(sink);
			foreach (Polyline item in field.Polylines)
			{
				new ResourceHeader(item).Write(sink);
			}
			return;
		}
		array = null;
		if (!field.HasGrouping())
		{
			// Without grouping and with null points, nothing follows the colour table and no
			// layout is written.
			if (points == null)
			{
				return;
			}
			if (field.HasGroupingOption())
			{
				// This path reads settings.Entries without a null check on settings.
				array = new byte[this.GetEntriesSize()];
				this.WriteItems(array, settings.Entries);
				sink.WriteBytes(array);
			}
			else
			{
				array = new byte[this.GetCacheSize()];
				this.WriteItems(array, points);
				sink.WriteBytes(array);
			}
		}
		else
		{
			if (settings == null || settings.Entries == null)
			{
				// Grouping with no entries writes the points, if any, and returns before
				// WriteLayout.
				if (points != null && points.Count > 0)
				{
					array = new byte[this.GetCacheSize()];
					this.WriteItems(array, points);
					sink.WriteBytes(array);
				}
				return;
			}
			if (settings != null)
			{
				array = new byte[this.GetEntriesSize()];
				this.WriteItems(array, settings.Entries);
				sink.WriteBytes(array);
			}
			if (settings.Layout == null)
			{
				PlaybackWindow filter = settings.Filter;
				new TransformWriter2(filter).Write(sink);
				ColumnDefs values = new ColumnDefs();
				double interval = filter.Interval;
				// Numeric grouping stores start, end and interval as doubles. Time grouping stores
				// start and end times followed by the interval.
				if (filter.Kind == GroupingKind.Numeric)
				{
					values.Add(filter.StartValue);
					values.Add(filter.EndValue);
					values.Add(interval);
				}
				else
				{
					values.Add(filter.StartTime);
					values.Add(filter.EndTime);
					// An interval that fits a short becomes a 6-byte Int16 record, otherwise a
					// 12-byte Double. The cast truncates, so 7.5 is written as 7, while 40000.0
					// stays a double.
					if (interval >= -32768.0 && interval <= 32767.0)
					{
						values.Add((short)interval);
					}
					else
					{
						values.Add(interval);
					}
				}
				values.Add(points);
				array = new byte[this.GetSize(values)];
				this.WriteItems(array, values);
				sink.WriteBytes(array);
			}
		}
		// Reached only after non-grouped value writing, or grouped writing where entries exist.
		this.WriteLayout(sink);
	}

	private void WriteLayout(ByteSink2 sink)
	{
		if (settings == null || settings.Layout == null)
		{
			return;
		}
		int num = settings.Layout.GetCount();
		// The length field holds two bytes per layout entry. With 3 entries it holds 6 and the
		// array is 10 bytes.
		int num2 = num * 2;
		byte[] array = new byte[4 + num * 2];
		int num3 = 0;
		array[num3++] = 217;
		array[num3++] = 0;
		Array.Copy(BitConverter.GetBytes((short)num2), 0, array, num3, 2);
		num3 += 2;
		for (int i = 0; i < num; i++)
		{
			// Each layout entry is truncated to a short.
			Array.Copy(BitConverter.GetBytes((short)settings.Layout[i]), 0, array, num3, 2);
			num3 += 2;
		}
		sink.WriteBytes(array);
	}

	// Static functions
	// Create a tagged byte record

	internal static int WriteTaggedByte(byte[] buffer, int offset, byte value)
	{
		// Produces the same six bytes as WriteByte.
		buffer[offset] = 203;
		buffer[offset + 1] = 0;
		buffer[offset + 2] = 2;
		offset += 3;
		buffer[offset++] = 0;
		buffer[offset++] = value;
		buffer[offset++] = 0;
		return 6;
	}

	// Create an Empty Cell Record
	internal static int WriteEndTag(byte[] buffer, int offset)
	{
		buffer[offset] = 207;
		buffer[offset + 1] = 0;
		buffer[offset + 2] = 0;
		offset += 3;
		buffer[offset++] = 0;
		return 4;
	}

	// Create a Label Record
	internal static int WriteString(byte[] buffer, int offset, string value)
	{
		int num = offset;
		buffer[offset] = 205;
		buffer[offset + 1] = 0;
		// Skips the tag and the length slot, which is back-filled once the encoded size is known.
		offset += 4;
		// The count written here is the string's character count, not its encoded byte count.
		Array.Copy(BitConverter.GetBytes((short)((value != null) ? value.Length : 0)), 0, buffer, offset, 2);
		offset += 2;
		int num2 = 0;
		if (value == null || value == string.Empty)
		{
			// Empty or null strings record length 3 and take 7 bytes. The seventh byte is not
			// written and keeps whatever the buffer held.
			Array.Copy(BitConverter.GetBytes((short)3), 0, buffer, num + 2, 2);
			return 7;
		}
		num2 = StringCodec.Encode(buffer, offset, value);
		// Length covers the 2-byte count plus the encoded bytes, and the total is the 4-byte head
		// plus both.
		Array.Copy(BitConverter.GetBytes((short)(2 + num2)), 0, buffer, num + 2, 2);
		return 4 + num2 + 2;
	}

	// Create a Float Record
	internal static int WriteDouble(byte[] buffer, int offset, double value)
	{
		buffer[offset] = 201;
		buffer[offset + 1] = 0;
		buffer[offset + 2] = 8;
		offset += 3;
		buffer[offset++] = 0;
		// BitConverter writes the double in the machine's native byte order.
		Array.Copy(BitConverter.GetBytes(value), 0, buffer, offset, 8);
		return 12;
	}

	// Create an Integer Record
	internal static int WriteInt16(byte[] buffer, int offset, short value)
	{
		buffer[offset] = 204;
		buffer[offset + 1] = 0;
		buffer[offset + 2] = 2;
		offset += 3;
		buffer[offset++] = 0;
		Array.Copy(BitConverter.GetBytes(value), 0, buffer, offset, 2);
		return 6;
	}

	// Create a boolean record
	internal static int WriteBool(byte[] buffer, int offset, bool value)
	{
		buffer[offset] = 202;
		buffer[offset + 1] = 0;
		buffer[offset + 2] = 2;
		offset += 3;
		buffer[offset++] = 0;
		buffer[offset++] = (byte)(value ? 1u : 0u);
		buffer[offset++] = 0;
		return 6;
	}

	// Create a byte record
	internal static int WriteByte(byte[] buffer, int offset, byte value)
	{
		buffer[offset] = 203;
		buffer[offset + 1] = 0;
		buffer[offset + 2] = 2;
		offset += 3;
		buffer[offset++] = 0;
		buffer[offset++] = value;
		buffer[offset++] = 0;
		return 6;
	}

	// Create a DateTime record
	internal static int WriteDateTime(byte[] buffer, int offset, DateTime value)
	{
		buffer[offset] = 206;
		buffer[offset + 1] = 0;
		buffer[offset + 2] = 8;
		offset += 3;
		buffer[offset++] = 0;
		// Year and month take two bytes each and day through second one byte each. Milliseconds
		// are dropped.
		Array.Copy(BitConverter.GetBytes((ushort)value.Year), 0, buffer, offset, 2);
		Array.Copy(BitConverter.GetBytes((ushort)value.Month), 0, buffer, offset + 2, 2);
		buffer[offset + 4] = (byte)value.Day;
		buffer[offset + 5] = (byte)value.Hour;
		buffer[offset + 6] = (byte)value.Minute;
		buffer[offset + 7] = (byte)value.Second;
		return 12;
	}
}
