/*
 * Builds a type-1072 record with a 4-byte header, a 2-byte character count and UTF-16LE text.
 */
using System;
using System.Text;

internal sealed class TextRecord3 : RecordBase3
{
	internal TextRecord3(string text)
	{
		typeCode = 1072;
		// For example, "ab" gives 4 + 4 + 2 = 10 bytes.
		int size = 4 + text.Length * 2 + 2;
		bodyBytes = new byte[size];
		bodyBytes[0] = 8;
		int offset = 4;
		Array.Copy(BitConverter.GetBytes(text.Length), 0, bodyBytes, offset, 2);
		offset += 2;
		byte[] bytes = Encoding.Unicode.GetBytes(text);
		Array.Copy(bytes, 0, bodyBytes, offset, bytes.Length);
	}
}
