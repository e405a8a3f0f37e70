/// <summary>
/// Static helpers over non-generic IDictionary: filling a forward map and an optional reverse map
/// from a flat key/value array, looking values up with a fallback or an exception, and testing
/// whether all given bits are set.
/// </summary>
internal static class CollectionHelper
{
    /// <summary>
    /// Reads pairs as key0, value0, key1, value1 and ignores an odd trailing element, so 5 items
    /// make 2 pairs. A duplicate key makes Add throw after the earlier pairs are already in place.
    /// </summary>
    public static void AddPairs(object[] pairs, System.Collections.IDictionary forward, System.Collections.IDictionary reverse)
    {
        for (int count = pairs.Length / 2, i = 0; i < count; i++)
        {
            forward.Add(pairs[i * 2], pairs[(i * 2) + 1]);
            if (reverse != null)
            {
                reverse.Add(pairs[(i * 2) + 1], pairs[i * 2]);
            }
        }
    }

    /// <summary>
    /// A null key or a null stored value falls back to defaultValue. With no default, the method
    /// throws InvalidOperationException with the key in the message.
    /// </summary>
    public static object Lookup(System.Collections.IDictionary dictionary, object key, object defaultValue)
    {
        if (key != null)
        {
            object value = dictionary[key];
            if (value != null)
            {
                return value;
            }
        }

        if (defaultValue != null)
        {
            return defaultValue;
        }

        throw new System.InvalidOperationException(string.Format(StringTable.GetString(1522891447), key));
    }

    public static object Lookup(System.Collections.IDictionary dictionary, object key)
    {
        return Lookup(dictionary, key, null);
    }

    public static object GetValueOrNull(System.Collections.IDictionary dictionary, object key)
    {
        if (key == null)
        {
            return null;
        }

        return dictionary[key];
    }

    /// <summary>
    /// True only when every bit of flags is set in value: 6 with flags 4 is true, 6 with flags 12
    /// is false, and flags 0 always gives true.
    /// </summary>
    public static bool ContainsFlags(int value, int flags)
    {
        return (value & flags) == flags;
    }
}
