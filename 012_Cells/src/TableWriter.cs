/*
 * Builds a record of kind 432 whose payload describes a RangeGroup. It holds an id, flags with the
 * group's flag in bit 0, the spans' bounding box, a count, and then eight bytes per span. Values
 * come from BitConverter, so they follow the machine's byte order.
 */
using System;

internal sealed class TableWriter : PayloadRecord
{
	internal TableWriter()
	{
		SetKind(432);
	}

	internal void WriteHeader(RangeGroup group, int id, int flags)
	{
		int count = group.SpanCount();
		int size = 14 + count * 8;
		// 14 header bytes plus 8 per span must fit in 8224, allowing at most 1026 spans; 3 spans
		// give 38.
		if (size <= 8224)
		{
			SetSize((short)size);
		}
		else
		{
			throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-188056564));
		}
		payload = new byte[GetSize()];
		int offset = 0;
		Array.Copy(BitConverter.GetBytes((short)id), 0, payload, offset, 2);
		Array.Copy(BitConverter.GetBytes((short)(flags << 1 | (group.isFlagged ? 1 : 0))), 0, payload, offset + 2, 2);
		offset = 12;
		Array.Copy(BitConverter.GetBytes((ushort)count), 0, payload, offset, 2);
		offset += 2;
		// Bounds start at extreme values, so an empty group writes 65535 and 255 as first row and
		// column and 0 as last.
		int firstRow = 65535;
		int firstColumn = 255;
		int lastRow = 0;
		int lastColumn = 0;
		byte[] array = payload;
		for (int i = 0; i < count; i++)
		{
			CellRange6 range = group.spans[i];
			if (range.FirstRow < firstRow)
			{
				firstRow = range.FirstRow;
			}
			if (range.FirstColumn < firstColumn)
			{
				firstColumn = range.FirstColumn;
			}
			if (range.LastRow > lastRow)
			{
				lastRow = range.LastRow;
			}
			if (range.LastColumn > lastColumn)
			{
				lastColumn = range.LastColumn;
			}
			offset += WriteEntry(array, offset, range);
		}
		// The box goes into offsets 4 to 11 only after every span has been seen.
		Array.Copy(BitConverter.GetBytes((ushort)firstRow), 0, payload, 4, 2);
		Array.Copy(BitConverter.GetBytes((ushort)lastRow), 0, payload, 6, 2);
		Array.Copy(BitConverter.GetBytes((ushort)firstColumn), 0, payload, 8, 2);
		Array.Copy(BitConverter.GetBytes((ushort)lastColumn), 0, payload, 10, 2);
	}

	internal static int WriteEntry(byte[] buffer, int offset, CellRange6 range)
	{
		Array.Copy(BitConverter.GetBytes((ushort)range.FirstRow), 0, buffer, offset, 2);
		Array.Copy(BitConverter.GetBytes((ushort)range.LastRow), 0, buffer, offset + 2, 2);
		Array.Copy(BitConverter.GetBytes((ushort)range.FirstColumn), 0, buffer, offset + 4, 2);
		Array.Copy(BitConverter.GetBytes((ushort)range.LastColumn), 0, buffer, offset + 6, 2);
		return 8;
	}
}
