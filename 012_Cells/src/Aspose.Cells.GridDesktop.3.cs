/*
 * Fills the 38-byte payload of a kind-2197 record from a formatter and a cell range. Byte 12 holds
 * the flag bits, followed by the four range bounds and the command count as 4-byte integers.
 */
using System;

internal sealed class HeaderWriter5 : PayloadRecord
{
	internal HeaderWriter5()
	{
		SetKind(2197);
	}

	internal void WriteHeader(SheetRangeFormatter formatter, CellRange6 range)
	{
		SetSize(38);
		payload = new byte[GetSize()];
		payload[0] = 149;
		payload[1] = 8;
		if (formatter.IsVertical())
		{
			payload[12] |= 1;
		}
		if (formatter.SkipBlanks())
		{
			payload[12] |= 2;
		}
		if (formatter.FirstKind != 0)
		{
			payload[12] |= 4;
		}
		byte filterType = 0;
		if (formatter.Target() is AutoFilter)
		{
			filterType = 2;
		}
		// A filter type of 2 lands in bits 3-4, so with all three flags set byte 12 becomes
		// 1|2|4|16 = 23.
		payload[12] |= (byte)(filterType << 3);
		Array.Copy(BitConverter.GetBytes(range.StartRow), 0, payload, 14, 4);
		Array.Copy(BitConverter.GetBytes(range.StartColumn), 0, payload, 18, 4);
		Array.Copy(BitConverter.GetBytes(range.EndRow), 0, payload, 22, 4);
		Array.Copy(BitConverter.GetBytes(range.EndColumn), 0, payload, 26, 4);
		Array.Copy(BitConverter.GetBytes(formatter.Commands().Count), 0, payload, 30, 4);
	}
}
