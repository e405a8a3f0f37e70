/// <summary>
/// providing platform abstraction for locale-sensitive string functions.
/// </summary>
[Metadata("Platform abstraction for string and character utilities. Manual porting by design.")]
internal static class TextUtilities2
{
    /// <summary>
    /// Determines PrivateArea.
    /// </summary>
    /// <param name="c">The character to evaluate.</param>
    /// <returns><c>true</c> if the character is in the Unicode Private Use area; otherwise, <c>false</c>.</returns>
    public static bool IsPrivateUse(char c)
    {
        // The category is taken per char, so each half of a supplementary private-use character
        // reports Surrogate, not PrivateUse.
        return char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.PrivateUse;
    }

    /// <summary>
    /// considers culture-specific collation rules.
    /// </summary>
    /// <param name="str1">First string to compare.</param>
    /// <param name="str2">Second string to compare.</param>
    /// <returns><c>0</c> if values equal, &lt;0 if first &lt; second, &gt;0 otherwise.</returns>
    public static int CompareCulture(string str1, string str2)
    {
        // StringSort sorts hyphens and apostrophes as symbols before alphanumerics. The result
        // follows the current thread culture, so the same pair can compare differently on another
        // machine.
        return System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Compare(str1, str2, System.Globalization.CompareOptions.StringSort);
    }
}
