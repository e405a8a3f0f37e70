using System;

/// <summary>
/// Makes identifiers.
/// </summary>
internal static class GuidFactory
{
    /// <summary>
    /// A new random identifier.
    /// </summary>
    internal static Guid NewGuid()
    {
        return Guid.NewGuid();
    }
}
