/*
 * Builds an 8-byte record of kind 242 from a cell value. The record holds four 2-byte fields, for
 * kind, flags, level and item count, written by BitConverter in platform byte order.
 */
using System;

internal sealed class HeaderRecord : PayloadRecord
{
	internal HeaderRecord(CellValue4 value)
	{
		base.SetKind(242);
		base.SetSize(8);
		this.payload = new byte[(int)base.GetSize()];
		Array.Copy(BitConverter.GetBytes(value.Kind), 0, this.payload, 0, 2);
		Array.Copy(BitConverter.GetBytes(value.Flags), 0, this.payload, 2, 2);
		short num = (short)value.GetLevel();
		// A level of zero is stored as 1, so the level field never holds zero.
		if (num == 0)
		{
			num = 1;
		}
		Array.Copy(BitConverter.GetBytes(num), 0, this.payload, 4, 2);
		// The item count is cast to ushort, so a count above 65535 wraps around.
		Array.Copy(BitConverter.GetBytes((ushort)value.Items.Count), 0, this.payload, 6, 2);
	}

	internal HeaderRecord(CellValue4 value, ColumnInfo5 column)
	{
		base.SetKind(242);
		base.SetSize(8);
		this.payload = new byte[(int)base.GetSize()];
		short num = (short)value.Kind;
		// Only kind 8 with a column is remapped: Outline gives 2, any mode other than Normal gives
		// 1, and Normal or a null column keeps 8.
		if (num == 8 && column != null)
		{
			if (column.Mode == LayoutMode.Outline)
			{
				num = 2;
			}
			else if (column.Mode != LayoutMode.Normal)
			{
				num = 1;
			}
		}
		Array.Copy(BitConverter.GetBytes(num), 0, this.payload, 0, 2);
		Array.Copy(BitConverter.GetBytes(value.Flags), 0, this.payload, 2, 2);
		short num2 = (short)value.GetLevel();
		if (num2 == 0)
		{
			num2 = 1;
		}
		Array.Copy(BitConverter.GetBytes(num2), 0, this.payload, 4, 2);
		Array.Copy(BitConverter.GetBytes((ushort)value.Items.Count), 0, this.payload, 6, 2);
	}
}
