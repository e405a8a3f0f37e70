/*
 * Builds a record of kind 2048 whose payload holds four values from a CellRange6, followed by a
 * UTF-16 string.
 */
using System;
using System.Data;
sealed class HeaderRecordWriter : PayloadRecord
{
	internal HeaderRecordWriter()
	{
		SetKind((short)2048);
	}

	[ToggleAttribute(true)]
	internal void WriteNamedRecord(CellRange6 inputCellFlagsParam, string theStrVal)
	{
		byte[] bytes = System.Text.Encoding.Unicode.GetBytes(theStrVal);
		// The size is the string's bytes plus 12; for example, "AB" gives 4 + 12 = 16. Bytes 0, 7
		// and 9 and the last two bytes stay zero.
		SetSize((short)(bytes.Length + 12));
		payload = new byte[GetSize()];
		payload[1] = 8;
		Array.Copy(BitConverter.GetBytes((ushort)inputCellFlagsParam.bhlw), 0, payload, 2, 2);
		Array.Copy(BitConverter.GetBytes((ushort)inputCellFlagsParam.bhlx), 0, payload, 4, 2);
		payload[6] = (byte)inputCellFlagsParam.bhly;
		payload[8] = (byte)inputCellFlagsParam.bhlz;
		Array.Copy(bytes, 0, payload, 10, bytes.Length);
	}
}
