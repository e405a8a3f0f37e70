/*
 * Builds a new array holding every element of first followed by every element of second, so
 * lengths 2 and 3 give 5; a null argument throws ArgumentNullException.
 */
using System;

internal static class ArrayHelper
{
	public static T[] Concat<T>(T[] first, T[] second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522695111));
		}

		if (second == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522695112));
		}

		var result = new T[first.Length + second.Length];
		System.Array.Copy(first, 0, result, 0, first.Length);
		System.Array.Copy(second, 0, result, first.Length, second.Length);
		return result;
	}
}
