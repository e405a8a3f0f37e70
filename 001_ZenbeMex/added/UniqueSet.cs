using System.Collections.Generic;

/// <summary>
/// A set of distinct values.
/// </summary>
internal sealed class UniqueSet<T>
{
    private readonly HashSet<T> items = new HashSet<T>();

    /// <summary>
    /// Adds the value; true when it was not in the set before.
    /// </summary>
    internal bool Add(T value)
    {
        return items.Add(value);
    }
}
