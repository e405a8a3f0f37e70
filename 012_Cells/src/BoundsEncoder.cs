/*
 * Encodes a cell range on one sheet as a byte record. When both pairs of bounds are equal it
 * writes a 17-byte record holding bhlw as 32 bits and bhly as 16 bits. Any other range gives a
 * 23-byte record holding all four bounds.
 */
using System;

///////////////////////////////////////////////////////////////////////////////
// Methods
///////////////////////////////////////////////////////////////////////////////
internal sealed class BoundsEncoder
{
	internal static byte[] EncodeBounds(Workbook3 workbook, int sheetIndex, CellRange6 range)
	{
		byte[] bs = null;
		int index = workbook.bcwl().bzou(workbook.bcwr(), sheetIndex);

		if (range.bhlw == range.bhlx && range.bhly == range.bhlz)
		{
			bs = new byte[0x11];
			bs[0] = 9;
			bs[4] = 0x3a;
			BinaryFieldCodec.WriteRelative32(bs, 7, range.bhlw, 0, true, false);
			BinaryFieldCodec.WriteRelativeShort(bs, 11, range.bhly, 0, true, false);
		}
		else
		{
			bs = new byte[0x17];
			bs[0] = 15;
			bs[4] = 0x3b;
			BinaryFieldCodec.WriteRelative32(bs, 7, range.bhlw, 0, true, false);
			BinaryFieldCodec.WriteRelative32(bs, 11, range.bhlx, 0, true, false);
			BinaryFieldCodec.WriteRelativeShort(bs, 15, range.bhly, 0, true, false);
			BinaryFieldCodec.WriteRelativeShort(bs, 17, range.bhlz, 0, true, false);
		}
		// The sheet index is cut to 16 bits and lands on bytes 5 and 6, just before the bound
		// fields that begin at offset 7.
		Array.Copy(BitConverter.GetBytes((ushort)index), 0, bs, 5, 2);
		return bs;
	}
}
