/*
 * Builds a type 1133 record body: byte 0 is set to 8, a 2-byte character count sits at offset 4,
 * then come the UTF-16 text bytes and 4 zero bytes. For example, "ab" gives 14 bytes.
 */
using System;
using System.Text;

internal sealed class StringRecord3 : RecordBase3
{
	internal StringRecord3(string text)
	{
		typeCode = 1133;
		int size = 4 + text.Length * 2 + 2 + 4;
		bodyBytes = new byte[size];
		bodyBytes[0] = 8;
		int offset = 4;
		Array.Copy(BitConverter.GetBytes(text.Length), 0, bodyBytes, offset, 2);
		offset += 2;
		byte[] bytes = Encoding.Unicode.GetBytes(text);
		Array.Copy(bytes, 0, bodyBytes, offset, bytes.Length);
	}
}
