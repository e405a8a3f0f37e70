/*
 * Converts characters between cases using the invariant culture, so results do not depend on the
 * current culture, and tests for Unicode private-use characters.
 */
using System;
using System.Globalization;

internal static class CaseFolding
{
    public static char ToUpperInvariant(char c)
    {
        return char.ToUpper(c, CultureInfo.InvariantCulture);
    }

    public static char ToLowerInvariant(char c)
    {
        return char.ToLower(c, CultureInfo.InvariantCulture);
    }

    public static bool IsPrivateUse(char c)
    {
        return char.GetUnicodeCategory(c) == UnicodeCategory.PrivateUse;
    }
}
