/*
 * A dictionary with no entries, shared through one instance per type-argument pair that the static
 * constructor creates and GetEmpty returns. Every lookup misses: ContainsKey and TryGetValue
 * return false, TryGetValue sets value to the default, Count is 0, and both enumerators finish
 * without yielding anything.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a generic read-only collection of keys and values.
/// </summary>
internal sealed partial class EmptyReadOnlyDictionary<T0, T1> : IReadOnlyDictionary<T0, T1>, IReadOnlyCollection<KeyValuePair<T0, T1>>, IEnumerable<KeyValuePair<T0, T1>>, IEnumerable
{
    private static readonly EmptyReadOnlyDictionary<T0, T1> instance;

    static EmptyReadOnlyDictionary()
    {
        EmptyReadOnlyDictionary<T0, T1>.instance = new EmptyReadOnlyDictionary<T0, T1>();
    }

    public static IReadOnlyDictionary<T0, T1> GetEmpty()
    {
        return EmptyReadOnlyDictionary<T0, T1>.instance;
    }

    /// <summary>
    /// Throws KeyNotFoundException for every key, null included, because nothing is stored.
    /// </summary>
    public T1 this[T0 key] => throw new KeyNotFoundException();

    public int Count => 0;

    public bool ContainsKey(T0 key)
    {
        return false;
    }

    public bool TryGetValue(T0 key, out T1 value)
    {
        value = default(T1);
        return false;
    }

    public IEnumerator<KeyValuePair<T0, T1>> GetEnumerator()
    {
        yield break;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        yield break;
    }
}
