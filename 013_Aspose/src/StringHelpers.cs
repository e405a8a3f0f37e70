using System;
using System.Globalization;

internal static class StringHelpers
{
    /// <summary>
    /// Culture-sensitive comparison of length characters from each start index; a region running
    /// past the end of either string compares as unequal rather than throwing.
    /// </summary>
    public static bool RegionEquals(string first, int firstIndex, string second, int secondIndex, int length)
    {
        if ((first != null && firstIndex > first.Length - length) || (second != null && secondIndex > second.Length - length))
        {
            return false;
        }
        return String.Compare(first, firstIndex, second, secondIndex, length) == 0;
    }

    public static bool EqualsIgnoreCase(string first, string second)
    {
        return String.Compare(first, second, true) == 0;
    }

    /// <summary>
    /// StringSort makes hyphens and apostrophes sort as symbols rather than being ignored.
    /// </summary>
    public static int CompareCulture(string first, string second)
    {
        return CultureInfo.CurrentCulture.CompareInfo.Compare(first, second, CompareOptions.StringSort);
    }
}
