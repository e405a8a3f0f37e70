/*
 * Turns current-culture string comparisons into equality tests or an ordering.
 */
using System; using System.Globalization;

internal static class StringCompare {
    public static bool EqualsRange(string strA, int indexA, string strB, int indexB, int length) {
        return string.Compare(strA, indexA, strB, indexB, length) == 0;
    }

    /// <summary>
    /// Ignores case under the current culture.
    /// </summary>
    public static bool EqualsIgnoreCase(string strA, string strB) {
        return string.Compare(strA, strB, true) == 0;
    }

    public static int CompareCulture(string strA, string strB) {
        // StringSort sorts hyphens and apostrophes as ordinary symbols.
        return CultureInfo.CurrentCulture.CompareInfo.Compare(strA, strB, CompareOptions.StringSort);
    }
}
