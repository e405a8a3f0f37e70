/*
 * Character helpers that change case under the invariant culture and test whether a character is
 * in the Unicode private-use category.
 */
using System.Globalization;

internal static class CharCase
{
    public static char ToUpperInvariantChar(char value)
    {
        return char.ToUpper(value, CultureInfo.InvariantCulture);
    }

    public static char ToLowerInvariantChar(char value)
    {
        return char.ToLower(value, CultureInfo.InvariantCulture);
    }

    public static bool IsPrivateUseChar(char value)
    {
        return char.GetUnicodeCategory(value) == UnicodeCategory.PrivateUse;
    }
}
