using System;

/// <summary>
/// String comparison helpers.
/// </summary>
internal static class StringCompareHelper
{
    /// <summary>
    /// Compares substrings of two strings for equality.
    /// </summary>
    /// <param name="strA">The first string.</param>
    /// <param name="indexA">The position in <paramref name="strA"/> where the comparison starts.</param>
    /// <param name="strB">The second string.</param>
    /// <param name="indexB">The position in <paramref name="strB"/> where the comparison starts.</param>
    /// <param name="length">The number of characters to compare.</param>
    /// <returns>True if the substrings are equal.</returns>
    public static bool CompareRange(string strA, int indexA, string strB, int indexB, int length)
    {
        // Culture-sensitive and case-sensitive. An index outside its string throws, and a length
        // past a string's end compares only up to that end.
        return string.Compare(strA, indexA, strB, indexB, length) == 0;
    }

    /// <summary>
    /// Compares two strings for equality, ignoring case.
    /// </summary>
    /// <param name="strA">The first string.</param>
    /// <param name="strB">The second string.</param>
    /// <returns>True if the strings are equal ignoring case.</returns>
    public static bool EqualsIgnoreCase(string strA, string strB)
    {
        // The third argument true ignores case under the current culture. Two nulls count as
        // equal, and null never equals a non-null string.
        return string.Compare(strA, strB, true) == 0;
    }

    /// <summary>
    /// Compares two strings using the current culture's string sort.
    /// </summary>
    /// <param name="strA">The first string.</param>
    /// <param name="strB">The second string.</param>
    /// <returns>A signed integer indicating the relative order of the strings.</returns>
    public static int CompareCulture(string strA, string strB)
    {
        // StringSort ranks hyphens and apostrophes like other symbols instead of giving them
        // minimal weight. Only the sign of the result is meaningful.
        return System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Compare(strA, strB, System.Globalization.CompareOptions.StringSort);
    }
}
