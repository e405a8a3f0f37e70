using System;

/// <summary>
/// Argument checks that throw before any work is done.
/// </summary>
internal static class ArgumentGuard2
{
    /// <summary>
    /// Validates if parameter has value.
    /// </summary>
    /// <param name="paramName">Parameter name.</param>
    public static void ThrowIfNull([System.Diagnostics.CodeAnalysis.NotNull] object value, string paramName)
    {
        // Only null fails; empty strings and default values pass.
        if (value == null)
        {
            throw new ArgumentNullException(paramName);
        }
    }
}
