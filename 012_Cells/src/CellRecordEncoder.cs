/*
 * Encodes a format object and a cell range into the payload of a record whose kind is set to 2175
 * when the encoder is built. WriteRecord sizes the buffer first, then sets fixed leading bytes and
 * a flag byte, fills one of two colour layouts, and writes the four range ints at offsets 14 to
 * 29.
 */
using System;
using System.Text;

internal sealed class CellRecordEncoder : PayloadRecord
{
	internal CellRecordEncoder()
	{
		SetKind(2175);
	}
	internal void WriteRecord(CellFormat9 pic, CellRange6 position)
	{
		// The fixed part is 42 bytes. A named list such as "ab" gives 4 UTF-16 bytes, so the size
		// becomes 47, with byte 42 set and the text at 43 to 46.
		int num = 42;
		byte[] array = null;
		bool flag = pic.GetColorKind() == ColorKind.Named;
		if (flag)
		{
			string nameList = pic.nameList;
			flag = !string.IsNullOrEmpty(nameList);
			if (flag)
			{
				array = Encoding.Unicode.GetBytes(nameList);
				num += array.Length + 1;
			}
		}
		SetSize((short)num);
		payload = new byte[num];
		payload[0] = 127;
		payload[1] = 8;
		bool flag2 = pic.GetPalette() == AlignmentKind2.Center;
		if (flag2)
		{
			payload[12] |= 1;
		}
		switch (pic.GetColorKind())
		{
		case ColorKind.Named:
			flag = array != null;
			if (flag)
			{
				// Offset 38 holds the character count, which is the byte length halved, so "ab"
				// stores 2.
				Array.Copy(BitConverter.GetBytes(array.Length / 2), 0, payload, 38, 4);
				payload[42] = 1;
				Array.Copy(array, 0, payload, 43, array.Length);
			}
			break;
		case ColorKind.Rgb:
			// Bits 2 and 4 are added to the same flag byte that may already carry bit 1 from the
			// Center check.
			payload[12] |= 6;
			Array.Copy(BitConverter.GetBytes(ColorConverter.sxc(pic.GetReference())), 0, payload, 30, 4);
			Array.Copy(BitConverter.GetBytes(pic.GetReferenceIndex()), 0, payload, 34, 4);
			break;
		}
		Array.Copy(BitConverter.GetBytes(position.bhlw), 0, payload, 14, 4);
		Array.Copy(BitConverter.GetBytes(position.bhlx), 0, payload, 18, 4);
		Array.Copy(BitConverter.GetBytes(position.bhly), 0, payload, 22, 4);
		Array.Copy(BitConverter.GetBytes(position.bhlz), 0, payload, 26, 4);
	}
}
