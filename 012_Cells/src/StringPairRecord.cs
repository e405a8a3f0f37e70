/*
 * Builds a record payload from two strings read from NameStorage; each is written as its character
 * count, a one-byte flag and its encoded bytes.
 */
using System;

internal sealed class StringPairRecord : PackerBase
{
	internal StringPairRecord()
	{
		bqil(2196);
	}

	internal void WriteNamedStrings(NameStorage storage)
	{
		string text = storage.bpnh();
		string text2 = storage.bpna();
		bqij(16);
		byte[] array = TextEncoder.agau(text);
		byte[] array2 = TextEncoder.agau(text2);
		// The length is 16, plus one flag byte per string, plus both encoded lengths; encodings of
		// 3 and 5 bytes give 26.
		bqij((short)(bqij() + (2 + array.Length + array2.Length)));
		bqig = new byte[bqij()];
		// 148 and 8 are 2196 in low-high byte order, matching the constructor value.
		bqig[0] = 148;
		bqig[1] = 8;
		int offset = 12;
		// The counts use platform byte order, and bytes 2 to 11 stay zero.
		Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, bqig, offset, 2);
		Array.Copy(BitConverter.GetBytes((ushort)text2.Length), 0, bqig, offset + 2, 2);
		offset += 4;
		// The flag is 0 when the encoded length equals the character count, and 1 otherwise.
		if (array.Length == text.Length)
		{
			bqig[offset++] = 0;
		}
		else
		{
			bqig[offset++] = 1;
		}
		Array.Copy(array, 0, bqig, offset, array.Length);
		offset += array.Length;
		if (array2.Length == text2.Length)
		{
			bqig[offset++] = 0;
		}
		else
		{
			bqig[offset++] = 1;
		}
		Array.Copy(array2, 0, bqig, offset, array2.Length);
		offset += array2.Length;
	}
}
