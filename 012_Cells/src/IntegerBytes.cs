/*
 * Packs an int into short little-endian bytes and rebuilds an int from this.data.
 */
using System;

internal sealed class IntegerBytes : ByteEncodingBase
{
	private static byte[] ToBytes(int value)
	{
		byte[] array = new byte[4];
		int last = 0;
		for (int i = 0; i != 4; i++)
		{
			array[i] = (byte)(value >> i * 8);
			if (array[i] != 0)
			{
				last = i;
			}
		}
		// High zero bytes are cut, so 256 gives {0x00, 0x01}, while 0 keeps a single zero byte.
		byte[] result = new byte[last + 1];
		Array.Copy(array, 0, result, 0, result.Length);
		return result;
	}

	public int FromBytes()
	{
		int value = 0;
		for (int i = 0; i != this.data.Length; i++)
		{
			value |= (int)(this.data[i] & byte.MaxValue) << i * 8;
		}
		return value;
	}
}
