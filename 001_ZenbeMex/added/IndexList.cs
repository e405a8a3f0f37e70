using System.Collections.Generic;

/// <summary>
/// A set of int values.
/// </summary>
internal sealed class IndexList
{
    private readonly HashSet<int> values = new HashSet<int>();

    internal void Add(int value)
    {
        values.Add(value);
    }

    internal bool Contains(int value)
    {
        return values.Contains(value);
    }

    internal void Clear()
    {
        values.Clear();
    }
}
