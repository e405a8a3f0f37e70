/// <summary>
/// Helpers for <see cref="GroupKind2" />.
/// </summary>
internal static class LfxExtensions
{
    /// <summary>
    /// Returns the opposite value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The opposite value.</returns>
    internal static GroupKind2 Negate(this GroupKind2 value)
    {
        // Only two values are handled: zero maps to Intel and every other value maps to zero.
        if (value == 0) { return GroupKind2.Intel; }
        return 0;
    }

    /// <summary>
    /// Checks whether the value is zero.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if the value is zero.</returns>
    internal static bool IsZero(this GroupKind2 value)
    {
        return value == 0;
    }

    /// <summary>
    /// Checks whether the value is one.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if the value is one.</returns>
    internal static bool IsOne(this GroupKind2 value)
    {
        return value == GroupKind2.Intel;
    }
}
