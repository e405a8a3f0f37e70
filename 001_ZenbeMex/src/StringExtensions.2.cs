using System;

/// <summary>
/// String helper methods.
/// </summary>
internal static class StringExtensions
{
    /// <summary>
    /// Rejects a <c>null</c> or whitespace string.
    /// </summary>
    /// <param name="s">A string to validate.</param>
    /// <param name="name">Name of the parameter associated with the string.</param>
    /// <returns>The same string if validation passed.</returns>
    public static string RequireNonBlank(this string s, string name)
    {
        // Null gets its own exception type, while empty or whitespace text falls through to the
        // plain argument exception.
        if (s == null)
        {
            throw new ArgumentNullException(name);
        }
        if (!string.IsNullOrWhiteSpace(s))
        {
            return s;
        }
        throw new ArgumentException(name);
    }
}
