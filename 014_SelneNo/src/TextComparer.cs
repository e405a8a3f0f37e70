/*
 * Culture-sensitive string helpers. Both equality checks use string.Compare, and CompareCulture
 * orders strings by the current culture using StringSort.
 */
using System.Globalization;

internal static class TextComparer
{
	public static bool EqualsAt(string first, int firstIndex, string second, int secondIndex, int length)
	{
		return string.Compare(first, firstIndex, second, secondIndex, length) == 0;
	}

	public static bool EqualsIgnoreCase(string first, string second)
	{
		return string.Compare(first, second, true) == 0;
	}

	public static int CompareCulture(string first, string second)
	{
		return CultureInfo.CurrentCulture.CompareInfo.Compare(first, second, CompareOptions.StringSort);
	}
}
