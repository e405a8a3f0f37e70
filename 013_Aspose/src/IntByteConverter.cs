/*
 * Splits an int into four bytes through BitConverter and rebuilds an int from four bytes.
 * CombineBytes reverses SplitInt32 because it puts each byte back at the array index it was read
 * from.
 */
using System;

internal sealed class IntByteConverter
{
	public IntByteConverter()
	{
	}

	public static void SplitInt32(int value, out byte highest, out byte high, out byte low, out byte lowest)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		highest = bytes[3];
		high = bytes[2];
		low = bytes[1];
		lowest = bytes[0];
	}

	public static int CombineBytes(byte highest, byte high, byte low, byte lowest)
	{
		return BitConverter.ToInt32(new byte[4] { lowest, low, high, highest }, 0);
	}
}
