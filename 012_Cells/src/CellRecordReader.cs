/*
 * Decodes a row of cell records from a byte buffer into a worksheet row. ApplyRows walks a table
 * of 16-bit offsets, one entry per column, to find each cell's byte range. It then calls
 * CreateCell, which reads a flag word and runs the value, binding, blob, text and counter readers
 * in a fixed order, each returning the next position. A style recorded in Target during CreateCell
 * is applied to the new cell afterwards.
 */
using System;

internal sealed class CellRecordReader : DecoderBase
{
	internal override void ApplyRows(int rowIndex, int count, byte[] data, byte[] offsets)
	{
		if (data != null && count > 0)
		{
			int position;
			int column = -1;
			position = 0;
			int start = 0;
			while (position < offsets.Length)
			{
				column++;
				// An entry of 0xFFFF marks an empty column. Other entries are scaled by 4 to give
				// the byte offset in data; for example entry 3 gives start 12.
				if (offsets[position] != byte.MaxValue || offsets[position + 1] != byte.MaxValue)
				{
					start = BitConverter.ToUInt16(offsets, position);
					start <<= 2;
					break;
				}
				position += 2;
			}
			// Only an empty offsets table leaves column at -1. A table of all 0xFFFF entries
			// leaves position at its end, so the loop below does nothing.
			if (column == -1)
			{
				return;
			}
			int end;
			CellEditor cell;
			Row row = Catalog.aify()[rowIndex];
			int nextColumn = column;
			int processed = 0;
			while (processed < count && position < offsets.Length)
			{
				processed++;
				// The last cell runs to the end of data. The others end where the next non-empty
				// column's entry begins.
				end = data.Length;
				if (processed < count)
				{
					for (position += 2; position < offsets.Length; position += 2)
					{
						nextColumn++;
						if (offsets[position] != byte.MaxValue || offsets[position + 1] != byte.MaxValue)
						{
							end = BitConverter.ToUInt16(offsets, position);
							end <<= 2;
							break;
						}
					}
				}
				// Cleared before each cell so that a style is applied only when this cell's
				// decoding set one.
				Target = null;
				// The end is passed as inclusive, one byte before the next cell's start.
				cell = CreateCell(data, start, end - 1, row, column);
				if (cell != null && Target != null)
				{
					cell.ApplyStyleInternal(Target);
				}
				column = nextColumn;
				start = end;
			}
		}
	}

	/// <summary>
	/// Layout: byte 1 is the value type and bytes 8-11 hold a flag word. Optional sections follow
	/// in flag order: value (low five bits), bindings, 8 skipped bytes, more bindings, blob, text
	/// and counter.
	/// </summary>
	internal override CellEditor CreateCell(byte[] data, int offset, int end, Row row, int column)
	{
		LastId = -1;
		int position = offset;
		CellEditor cell = row.InsertCell(column);
		byte valueType = data[position + 1];
		position += 8;
		int flags = BitConverter.ToInt32(data, position);
		position += 4;
		FormatUtilities.CountSetBits(flags & 0xFFFF);
		if ((flags & 0x1F) != 0)
		{
			position = ReadValue(data, position, cell, valueType, false);
		}
		if ((flags & 0x20) != 0)
		{
			position = BindTargets(data, position, cell, 0);
		}
		if ((flags & 0x180) != 0)
		{
			position += 8;
		}
		if ((flags & 0x40) != 0)
		{
			position = BindTargets(data, position, cell, 1);
		}
		if ((flags & 0x200) != 0)
		{
			position = ReadBlob(data, position, cell);
		}
		if ((flags & 0xB000) != 0)
		{
			// Four bytes are skipped only when both 0x1000 and 0x2000 are set, and four more when
			// 0x8000 is set, before the text is read.
			if ((flags & 0x3000) == 12288)
			{
				position += 4;
			}
			if ((flags & 0x8000) != 0)
			{
				position += 4;
			}
			position = ReadText(data, position, cell);
		}
		if ((flags & 0x80000) != 0)
		{
			position = ReadCounter(data, position, cell);
		}
		return cell;
	}

	/// <summary>
	/// Returns the offset just past the value. Types not listed still advance by 4 bytes.
	/// </summary>
	internal override int ReadValue(byte[] data, int offset, CellEditor cell, byte valueType, bool reserved)
	{
		switch (valueType)
		{
		default:
			offset += 4;
			break;
		case 2:
		{
			double number = ValueConverter.ReadDecimal(data, offset);
			cell.SetRawValue(ValueKind11.Double, number);
			offset += 16;
			break;
		}
		case 3:
		{
			int key = BitConverter.ToInt32(data, offset);
			// Keys missing from Context.bkix leave the cell unchanged, but the 4 bytes are still
			// consumed.
			if (Context.bkix.ContainsKey(key))
			{
				CellStyleRef styleRef = (CellStyleRef)Context.bkix[key];
				if (cell.IsFormulaCurrent())
				{
					cell.SetRawValue(ValueKind11.String, styleRef.bjzw);
				}
				else
				{
					cell.SetTypedValue(ValueKind11.String, styleRef, false);
				}
			}
			offset += 4;
			break;
		}
		case 5:
		{
			DateTime dateTime = OleDateConverter.bvas(BitConverter.ToDouble(data, offset));
			double serial = DateConverter3.bbyy(dateTime, cell.GetBook().opi().apni().bsne());
			// A negative serial from the book's conversion settings is stored as formatted date
			// text instead of a number.
			if (serial < 0.0)
			{
				cell.SetRawValue(ValueKind11.String, FormatDate(dateTime));
			}
			else
			{
				cell.SetRawValue(ValueKind11.Double, serial);
			}
			offset += 8;
			break;
		}
		case 6:
			// Any nonzero double is read as true.
			cell.SetRawValue(ValueKind11.Bool, BitConverter.ToDouble(data, offset) != 0.0);
			offset += 8;
			break;
		case 9:
			ReadObject(data, offset, cell);
			offset += 4;
			break;
		}
		return offset;
	}
}
