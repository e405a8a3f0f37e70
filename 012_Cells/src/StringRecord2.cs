/*
 * Builds a record of type 1081 whose data is a 4-byte header starting with 8, then a 2-byte
 * character count, then the text as UTF-16.
 */
using System;
using System.Text;
using Aspose.Cells;

internal sealed class StringRecord2 : RecordBase3
{
	internal StringRecord2(string text)
	{
		recordType = 1081;
		// For "ab" the size is 4 + 2×2 + 2 = 10 bytes, with the count at offset 4 and the text at
		// offset 6.
		int num = 4 + text.Length * 2 + 2;
		data = new byte[num];
		data[0] = 8;
		int num2 = 4;
		Array.Copy(BitConverter.GetBytes(text.Length), 0, data, num2, 2);
		num2 += 2;
		byte[] bytes = Encoding.Unicode.GetBytes(text);
		Array.Copy(bytes, 0, data, num2, bytes.Length);
	}
}
