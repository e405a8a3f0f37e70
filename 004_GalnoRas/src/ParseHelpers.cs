/*
 * Parsing helpers that return the caller's default instead of throwing on bad input.
 */
using System;

internal static class ParseHelpers
{
    public static int ParseIntOrDefault(string value, int defaultValue)
    {
        int result = defaultValue;
        // TryParse writes zero into result on failure, so the default has to be assigned again.
        if (!int.TryParse(value, out result))
            result = defaultValue;
        return result;
    }

    public static T ParseEnumOrDefault<T>(string value, T defaultValue) where T : struct, IComparable
    {
        T result = defaultValue;
        // Enum.TryParse also accepts numeric strings, which can give values not defined in T.
        if (!Enum.TryParse<T>(value, out result))
            result = defaultValue;
        return result;
    }
}
