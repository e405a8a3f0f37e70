/*
 * Thin wrappers over culture-sensitive comparison in the current culture; CompareCulture adds
 * StringSort, which orders hyphens and apostrophes with the other symbols.
 */
using System.Globalization;

internal static class StringHelpers
{
  public static bool RegionEquals(string first, int firstIndex, string second, int secondIndex, int length) => string.Compare(first, firstIndex, second, secondIndex, length) == 0;

  public static bool EqualsIgnoreCase(string first, string second) => string.Compare(first, second, ignoreCase: true) == 0;

  public static int CompareCulture(string first, string second) => CultureInfo.CurrentCulture.CompareInfo.Compare(first, second, CompareOptions.StringSort);
}
