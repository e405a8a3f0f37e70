using System;

internal static class StringExtensions
{
    /// <summary>
    /// Throws an exception if the supplied string is null or blank.
    /// </summary>
    public static string EnsureNotBlank(this string str, string paramName)
    {
        if (str == null)
            throw new ArgumentNullException(paramName);

        // Whitespace-only input throws ArgumentException. Otherwise the untrimmed string is
        // returned.
        if (str.Trim().Length == 0)
            throw new ArgumentException(paramName);

        return str;
    }
}
