/*
 * Returns a value or, when it is missing, a fallback, treating null as missing for references and
 * int.MinValue as missing for ints. Each public overload checks the value first and passes the
 * default through a private RequireValue check only when needed. If the default is missing too,
 * RequireValue throws InvalidOperationException.
 */
using System;

/// <summary>
/// Returns a value or, when it is missing, the given default value
/// </summary>
internal static class DefaultValueHelper
{
    internal static object CoalesceOrDefault(object value, object defaultValue)
    {
        if (value != null)
            return value;
        return RequireValue(defaultValue);
    }

    internal static string CoalesceOrDefault(string value, string defaultValue)
    {
        if (value != null)
            return value;
        return (string)RequireValue(defaultValue);
    }

    /// <summary>
    /// int.MinValue marks a missing int, so this method can never return int.MinValue:
    /// (int.MinValue, 5) returns 5, and (int.MinValue, int.MinValue) throws.
    /// </summary>
    internal static int CoalesceOrDefault(int value, int defaultValue)
    {
        if (value != int.MinValue)
            return value;
        return RequireValue(defaultValue);
    }

    private static object RequireValue(object value)
    {
        if (value == null)
            throw CreateMissingValueException();
        return value;
    }

    private static int RequireValue(int value)
    {
        if (value == int.MinValue)
            throw CreateMissingValueException();
        return value;
    }

    private static InvalidOperationException CreateMissingValueException()
    {
        return new InvalidOperationException("A value for the specified key is missing and the default value is not provided.");
    }
}
