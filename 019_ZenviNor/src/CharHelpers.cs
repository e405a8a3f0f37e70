using System.Globalization;

internal static class CharHelpers
{
    /// <summary>
    /// Converts character to upper case.
    /// </summary>
    /// <param name="symbolX">Character to convert.</param>
    /// <returns>Converted character.</returns>
    public static char ToUpperInvariantChar(char symbolX)
    {
        // The invariant culture keeps results the same on every machine. For example, 'i' becomes
        // 'I' even under a Turkish culture.
        return char.ToUpper(symbolX, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts character to lower case.
    /// </summary>
    /// <param name="symbolX">Character to convert.</param>
    /// <returns>Converted character.</returns>
    public static char ToLowerInvariantChar(char symbolX)
    {
        // The invariant culture avoids culture-specific mappings such as Turkish dotted and
        // dotless i.
        return char.ToLower(symbolX, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Tests whether the character belongs to the private use category.
    /// </summary>
    /// <param name="symbolX">Character to test.</param>
    /// <returns><c>True</c> if character is a private use character; otherwise, <c>false</c>.</returns>
    public static bool IsPrivateUseChar(char symbolX)
    {
        // This tests only one UTF-16 unit, so private-use code points above U+FFFF are never
        // matched.
        return char.GetUnicodeCategory(symbolX) == UnicodeCategory.PrivateUse;
    }
}
