/*
 * Pads data to a fixed 40-byte block in which every pad byte holds the pad count, and strips that
 * padding again after checking it.
 */
using System;

internal sealed class BlockPadding
{
	public static byte[] AddPadding(byte[] data)
	{
		byte[] array = new byte[40];
		Array.Copy(data, 0, array, 0, data.Length);
		// For example, 30 input bytes give a pad value of 10, written to indexes 30 to 39. Input
		// longer than 40 bytes makes Array.Copy throw.
		byte padValue = (byte)(array.Length - data.Length);
		for (int i = data.Length; i != array.Length; i++)
		{
			array[i] = padValue;
		}
		return array;
	}

	public static byte[] RemovePadding(byte[] data)
	{
		byte padValue = data[data.Length - 1];
		for (int i = data.Length - padValue; i != data.Length; i++)
		{
			if (data[i] != padValue)
			{
				throw new WrapperException(StringPool.Lookup(-188290444));
			}
		}
		byte[] array = new byte[data.Length - padValue];
		Array.Copy(data, 0, array, 0, array.Length);
		return array;
	}
}
