/*
 * Builds a 33-byte record of type 428 from a range: 16 bytes of bounds, an 8-byte anchor cell, 8
 * bytes holding the end cell only for single-cell ranges (otherwise left zero), then one flag
 * byte.
 */
using System;

internal sealed class CellRangeRecord : RecordBase3
{
	internal CellRangeRecord(CellRange5 range)
	{
		this.RecordType = 428;
		this.Data = new byte[33];
		int num = 0;
		BinaryCodec.WriteBounds(range.GetBounds(), this.Data, num);
		num += 16;
		int column = range.StartColumn;
		int row = range.StartRow;
		// A row span covering several cells is anchored at its end cell rather than its start.
		if (!range.IsSingleCell() && range.IsRowSpan())
		{
			column = range.EndColumn;
			row = range.EndRow;
		}
		Array.Copy(BitConverter.GetBytes(column), 0, this.Data, num, 4);
		Array.Copy(BitConverter.GetBytes(row), 0, this.Data, num + 4, 4);
		num += 8;
		if (range.IsSingleCell())
		{
			Array.Copy(BitConverter.GetBytes(range.EndColumn), 0, this.Data, num, 4);
			Array.Copy(BitConverter.GetBytes(range.EndRow), 0, this.Data, num + 4, 4);
		}
		num += 8;
		// Bits: 1 column span, 2 single cell, 4 frozen, 8 wrapped, 16 selected; a frozen, selected
		// range gives 20.
		byte flags = 0;
		if (range.IsColumnSpan())
		{
			flags |= 1;
		}
		if (range.IsSingleCell())
		{
			flags |= 2;
		}
		if (range.IsFrozen())
		{
			flags |= 4;
		}
		if (range.IsWrapped())
		{
			flags |= 8;
		}
		if (range.IsSelected())
		{
			flags |= 16;
		}
		this.Data[num] = flags;
	}
}
