/*
 * Culture-independent character helpers: upper and lower casing with the invariant culture, so
 * results do not shift with the thread culture, and a test for Unicode private-use characters.
 */
using System;
using System.Globalization;

internal static class CharCaseHelper
{
    public static char ToUpperInvariantChar(char a)
    {
        return char.ToUpper(a, CultureInfo.InvariantCulture);
    }
    public static char ToLowerInvariantChar(char a)
    {
        return char.ToLower(a, CultureInfo.InvariantCulture);
    }
    public static bool IsPrivateUseChar(char a)
    {
        return char.GetUnicodeCategory(a) == UnicodeCategory.PrivateUse;
    }
}
