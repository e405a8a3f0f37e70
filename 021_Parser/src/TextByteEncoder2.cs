/*
 * Encodes text as UTF-8, reverses the bytes and XORs each one with its position, so "ab" gives
 * 0x62 0x60.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class TextByteEncoder2 : XorSerializer<TextByteEncoder2>
{
	protected override long[] GetSizes()
	{
		return new List<long> { 0L, 0L, 0L, 0L }.ToArray();
	}

	internal override byte[] EncodeString(string text)
	{
		byte[] source = Encoding.UTF8.GetBytes(text);
		byte[] result = new byte[source.Length];
		for (int i = 0; i < source.Length; i++)
		{
			result[i] = (byte)(source[source.Length - i - 1] ^ i);
		}
		return result;
	}
}
