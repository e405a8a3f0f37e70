/*
 * Reads the volatile source field into the caller's variable and writes it back to sink, with each
 * overload converting to its own type. ClearArray clears GetLength(0) elements from index 0, which
 * covers the whole array only when it is one-dimensional.
 */
using System;

internal static class VolatileCopier
{
	private volatile static int source;

	private volatile static int sink;

	public static void CopyValue(ref byte value)
	{
		value = (byte)source;
		sink = value;
	}

	public static void CopyValue(ref int value)
	{
		value = source;
		sink = value;
	}

	public static void CopyValue(ref long value)
	{
		value = source;
		sink = (int)value;
	}

	public static void CopyValue(ref char value)
	{
		value = (char)source;
		sink = value;
	}

	public static void ClearRange(Array array, int index, int length)
	{
		Array.Clear(array, index, length);
	}

	public static void ClearArray(Array array)
	{
		ClearRange(array, 0, array.GetLength(0));
	}
}
