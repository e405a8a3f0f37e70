/*
 * Builds a type-386 record with a four-byte id followed by the text from WriteNullableString. The
 * body is sized as 8 plus two bytes per character, so "ab" gives 12 bytes.
 */
using System;

internal sealed class StringPacket2 : RecordBase3
{
	internal StringPacket2(int id, string text)
	{
		typeCode = 386;
		int size = 4;
		size += text.Length * 2 + 4;
		bodyBytes = new byte[size];
		Array.Copy(BitConverter.GetBytes(id), 0, bodyBytes, 0, 4);
		int offset = 4;
		offset = BinaryCodec.WriteNullableString(bodyBytes, offset, text);
	}
}
