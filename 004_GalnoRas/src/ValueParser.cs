/*
 * Parses a string as an Int32 or an enum value, returning the given default whenever parsing
 * fails.
 */
using System;

internal static class ValueParser
{
    public static Int32 ParseOrDefault(String value, Int32 defaultValue)
    {
        Int32 result = defaultValue;
        // A failed TryParse leaves result at zero, so the default is restored.
        if (!(Int32.TryParse(value, out result))) {
            result = defaultValue;
        }

        return result;
    }
    public static T ParseOrDefault<T>(String value, T defaultValue) where T : struct, IComparable
    {
        T result = defaultValue;
        if (!(Enum.TryParse(value, out result))) {
            result = defaultValue;
        }

        return result;
    }
}
