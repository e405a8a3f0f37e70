/*
 * Static helpers that read values from FieldElement and CurveContext and resize a BigNumber's
 * bytes: a longer array keeps its last newSize bytes, and a shorter one is zero-padded at the
 * front.
 */
using System;

internal abstract class ValueHelpers
{
	protected ValueHelpers()
	{
	}

	public static int GetValue(FieldElement element)
	{
		return element.aein();
	}

	public static int GetValue(CurveContext context)
	{
		return context.aoer();
	}

	public static byte[] GetValue(BigNumber number, int newSize)
	{
		byte[] array = number.euhe();
		if (newSize < array.Length)
		{
			byte[] array2 = new byte[newSize];
			Array.Copy(array, array.Length - array2.Length, array2, 0, array2.Length);
			return array2;
		}
		// Example: 3 bytes with newSize 5 land at indexes 2 to 4 after two leading zeros.
		if (newSize > array.Length)
		{
			byte[] array3 = new byte[newSize];
			Array.Copy(array, 0, array3, array3.Length - array.Length, array.Length);
			return array3;
		}
		return array;
	}
}
