/*
 * Builds a record with a fixed 12-byte body from sheet settings. The first field is derived from a
 * sheet value and a unit count, by a formula that depends on whether the value exceeds 1. Byte 9
 * is never written and stays zero.
 */
using System;

internal sealed class ChartHeaderBlock : RecordBase3
{
	internal ChartHeaderBlock(Worksheet3 sheet)
	{
		typeCode = 485;
		bodyBytes = new byte[12];
		double value = sheet.opj().aihl().bxnq();
		int value2 = UnitConverter.lgi(sheet.workbook);
		int num = 0;
		// For example, a value of 8.43 with value2 = 5 gives floor(2158.08 + 5 + 0.5) = 2163. A
		// value of 0.5 with value2 = 5 gives floor(0.5 * 261 + 0.5) = 131.
		if (value > 1.0)
		{
			num = (ushort)Math.Floor(value * 256.0 + (double)value2 + 0.5);
		}
		else
		{
			num = (ushort)Math.Floor(value * (double)(256 + value2) + 0.5);
		}

		// BitConverter writes in the platform's byte order. Bytes 4-5 hold the low two bytes of
		// the value truncated to an int, and bytes 6-7 hold the low two bytes of aifq().
		Array.Copy(BitConverter.GetBytes(num), 0, bodyBytes, 0, 4);
		Array.Copy(BitConverter.GetBytes((int)value), 0, bodyBytes, 4, 2);
		Array.Copy(BitConverter.GetBytes(sheet.opj().aifq()), 0, bodyBytes, 6, 2);
		byte flags = 0;
		// Bit 2 of the flag byte is set only when aifq() returns 0.
		if (sheet.opj().aifq() == 0)
		{
			flags = (byte)(flags | 2);
		}

		bodyBytes[8] = flags;
		bodyBytes[10] = sheet.opj().aihn();
		bodyBytes[11] = sheet.opj().aihm();
	}
}
