using System;

/// <summary>
/// Argument checks.
/// </summary>
internal static class ArgumentChecks2
{
    /// <summary>
    /// Throws ArgumentOutOfRangeException unless min &lt;= value &lt;= max.
    /// </summary>
    internal static void CheckRange(int value, int min, int max, string name)
    {
        if (value < min || value > max)
            throw new ArgumentOutOfRangeException(name);
    }
}
