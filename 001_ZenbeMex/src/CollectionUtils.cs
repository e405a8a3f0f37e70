/*
 * Small static helpers for lists, arrays and StringBuilder. A null collection is rejected with
 * ArgumentNullException rather than treated as empty, and empty input gives false or default.
 */
using System;
using System.Collections.Generic;
using System.Text;

#pragma warning disable 1591
internal static class CollectionUtils
{
	internal static StringBuilder AppendTail(StringBuilder stringBuilder, string str, int startIndex)
	{
		// Appends from startIndex to the end of str, so "abc" with 1 appends "bc", and startIndex
		// equal to str.Length appends nothing.
		return stringBuilder.Append(str, startIndex, str.Length - startIndex);
	}
	
	internal static bool HasItems<T>(List<T> list)
	{
		if (list == null)
		{
			throw new ArgumentNullException();
		}
		return list.Count != 0;
	}
	
	internal static T FirstItemOrDefault<T>(List<T> list)
	{
		if (list == null)
		{
			throw new ArgumentNullException();
		}
		if (list.Count > 0)
		{
			return list[0];
		}
		return default;
	}
	
	internal static bool BytesEqual(byte[] array1, byte[] array2)
	{
		if (array1 == null || array2 == null)
		{
			throw new ArgumentNullException();
		}
		// Two references to one array return true at once, before the length and element checks.
		if (array1 == array2)
		{
			return true;
		}
		if (array1.Length != array2.Length)
		{
			return false;
		}
		for (int i = 0; i < array1.Length; i++)
		{
			if (array1[i] != array2[i])
			{
				return false;
			}
		}
		return true;
	}
	
	internal static bool HasElements<T>(T[] array)
	{
		if (array == null)
		{
			throw new ArgumentNullException();
		}
		return array.Length != 0;
	}
	
	internal static T FirstElementOrDefault<T>(T[] array)
	{
		if (array == null)
		{
			throw new ArgumentNullException();
		}
		if (array.Length == 0)
		{
			return default;
		}
		return array[0];
	}
}
#pragma warning restore 1591
