using System.Collections.Generic;

/// <summary>
/// A map from int keys to int values; a key that is not present reads back as the missing value,
/// which IsMissing recognises.
/// </summary>
internal sealed class ChangeList
{
    private const int Missing = int.MinValue;

    private readonly Dictionary<int, int> values = new Dictionary<int, int>();

    internal int this[int key]
    {
        get { int value; return values.TryGetValue(key, out value) ? value : Missing; }
        set { values[key] = value; }
    }

    /// <summary>
    /// Stores value under key, replacing any earlier value.
    /// </summary>
    internal void Set(int key, int value)
    {
        values[key] = value;
    }

    /// <summary>
    /// The number of keys stored.
    /// </summary>
    internal int GetCount()
    {
        return values.Count;
    }

    /// <summary>
    /// True for the value that a missing key reads back as.
    /// </summary>
    internal static bool IsMissing(int value)
    {
        return value == Missing;
    }
}
