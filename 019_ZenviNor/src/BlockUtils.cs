/*
 * Returns a copy of a short array with its trailing zero elements dropped, always keeping at least
 * the first element.
 */
using System;

internal static class BlockUtils
{
	public static short[] TrimTrailingZeros(short[] a)
	{
		if (a == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923676713));
		}
		short[] array = new short[0];
		if (a.Length < 2)
		{
			if (a.Length == 1)
			{
				array = new short[1];
				array[0] = a[0];
			}
			return array;
		}
		int num = 0;
		// The loop stops before index 0, so {0,0,0} yields {0} and {5,0,0} yields {5}.
		for (int num2 = a.Length - 1; num2 != 0; num2--)
		{
			if (a[num2] != 0)
			{
				break;
			}
			num++;
		}
		array = new short[a.Length - num];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = a[i];
		}
		return array;
	}
}
