/*
 * Thin wrappers over string comparison. The region match and the case-insensitive match use
 * string.Compare with its default culture-sensitive rules, while CompareStringSort orders strings
 * by the current culture.
 */
using System.Globalization;

internal static class StringHelpers
{
	public static bool RegionEquals(string strA, int indexA, string strB, int indexB, int length)
	{
		return string.Compare(strA, indexA, strB, indexB, length) == 0;
	}

	public static bool EqualsIgnoreCase(string strA, string strB)
	{
		return string.Compare(strA, strB, ignoreCase: true) == 0;
	}

	public static int CompareStringSort(string strA, string strB)
	{
		// StringSort treats hyphens and apostrophes as ordinary symbols that sort before
		// alphanumerics, rather than giving them the special word-sort handling.
		return CultureInfo.CurrentCulture.CompareInfo.Compare(strA, strB, CompareOptions.StringSort);
	}
}
