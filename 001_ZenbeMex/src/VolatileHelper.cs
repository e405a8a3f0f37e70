/*
 * Offers volatile read helpers that overwrite the argument from one volatile field and write it
 * back to another, plus thin wrappers over Array.Clear.
 */
using System;

internal static class VolatileHelper
{
	private static volatile int sSource;
	private static volatile int sSink;
	public static void VolatileRead(ref byte value)
	{
		value = (byte) sSource;
		sSink = value;
	}
	public static void VolatileRead(ref int value)
	{
		value = sSource;
		sSink = value;
	}
	public static void VolatileRead(ref long value)
	{
		value = sSource;
		sSink = (int) value;
	}
	public static void VolatileRead(ref char value)
	{
		value = (char) sSource;
		sSink = value;
	}
	public static void ClearArray(Array array, int index, int length)
	{
		Array.Clear(array, index, length);
	}
	public static void ClearArray(Array array)
	{
		// Clears GetLength(0) elements from index 0; for a 3 by 4 array that is 3 of its 12
		// elements.
		ClearArray(array, 0, array.GetLength(0));
	}
}
