/*
 * Wraps string comparisons in culture-aware helpers. Region and case-insensitive comparisons
 * report only equality, and CompareCulture returns the usual sign result.
 */
using System.Globalization;

internal static class RegionComparer
{
	public static bool CompareSubstring(string first, int firstIndex, string second, int secondIndex, int length)
	{
		return string.Compare(first, firstIndex, second, secondIndex, length) == 0;
	}

	public static bool EqualsIgnoreCase(string first, string second)
	{
		return string.Compare(first, second, ignoreCase: true) == 0;
	}

	public static int CompareCulture(string first, string second)
	{
		CompareInfo compareInfo = CultureInfo.CurrentCulture.CompareInfo;
		// StringSort orders hyphens and apostrophes as symbols before alphanumerics instead of
		// mostly ignoring them.
		return compareInfo.Compare(first, second, CompareOptions.StringSort);
	}
}
