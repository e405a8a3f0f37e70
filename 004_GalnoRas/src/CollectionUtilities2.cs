/*
 * Helpers for an in-place stable insertion sort, a null-or-single-space check, and taking the last
 * six characters of a string with a "#" in front.
 */
using System;
using System.Collections.Generic;

internal static class CollectionUtilities2
{
	public static void InsertionSort<T>(IList<T> list, Comparison<T> comparison)
	{
		Guard2.ThrowIfNull(list, "list");
		int count = list.Count;
		for (int index = 1; index < count; index++)
		{
			T value = list[index];
			int position = index - 1;
			// The comparison uses strictly greater than, so equal items never move past each other
			// and their original order is kept.
			while (position >= 0 && comparison(list[position], value) > 0)
			{
				list[position + 1] = list[position];
				position--;
			}
			list[position + 1] = value;
		}
	}

	public static bool IsBlankOrSpace(string value)
	{
		if (value == null || value == " ")
		{
			return true;
		}
		return false;
	}

	public static string LastSixCharsWithHash(string value)
	{
		int num = 6;
		if (value == null)
		{
			return null;
		}
		// Strings shorter than six characters give a negative start, so Substring throws; for
		// example, "abcdefgh" gives "#cdefgh".
		int num2 = value.Length - num;
		string text = "#";
		string text2 = value.Substring(num2, num);
		return text + text2;
	}
}
