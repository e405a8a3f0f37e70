using System;

/// <summary>
/// Provides a cached empty array of the given element type.
/// </summary>
internal static class EmptyArray<T>
{
    /// <summary>
    /// The empty array.
    /// </summary>
    public static readonly T[] Empty = Array.Empty<T>();
}
