/*
 * Sorts a string array in place so that names with leading digits are ordered by that number,
 * falling back to culture-sensitive string comparison otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal static class NaturalSort
{
	public static void Sort(string[] names)
	{
		Array.Sort(names, new NaturalSort.NaturalOrderComparer());
	}

	private sealed class NaturalOrderComparer : IComparer<string>
	{
		/// <summary>
		/// Compares 2 strings by their leading numbers when both have one
		/// </summary>
		public int Compare(string a, string b)
		{
			Match match = new Regex(@"^(\d+)").Match(a);
			Match match2 = new Regex(@"^(\d+)").Match(b);
			if (match.Success && match2.Success)
			{
				// "9b" sorts before "10a". Equal numbers, as in "2a" and "2b", compare as 0, and a
				// digit run beyond int range makes int.Parse throw.
				return int.Parse(match.Groups[1].Value).CompareTo(int.Parse(match2.Groups[1].Value));
			}
			return a.CompareTo(b);
		}
	}
}
