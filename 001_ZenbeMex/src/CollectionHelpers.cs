/// <summary>
/// Static helpers for generic collections: copying filter matches from several ItemCollection5
/// sources into one destination, lookups that fall back to the key or to null, building arrays from
/// arrays or read-only collections, wrapping collections in wrapper types, and formatting a
/// sequence as a bracketed string. The type keeps no state, so each method depends only on its
/// arguments. It is abstract with a protected constructor, and all its members are static.
/// </summary>
internal abstract class CollectionHelpers
{
    protected CollectionHelpers() { }

    /// <summary>
    /// A null destination throws ArgumentNullException and a null sources does nothing. Null
    /// entries in sources are skipped. Matches are added in source order, and any duplicates are
    /// handled as destination.Add decides.
    /// </summary>
    public static void AddMatches<T>(System.Collections.Generic.ICollection<T> destination, IFilter<T> filter, System.Collections.Generic.IEnumerable<ItemCollection5<T>> sources)
    {
        if (destination == null) throw new System.ArgumentNullException(StringTable.Get(1246204816));
        if (sources == null) return;
        foreach (ItemCollection5<T> source in sources)
        {
            if (source != null) foreach (T item in source.EnumerateMatches(filter)) destination.Add(item);
        }
    }

    /// <summary>
    /// Puts items into a FilteredSequence so a plain sequence can serve as an ItemCollection5, for
    /// example as a source for AddMatches.
    /// </summary>
    public static ItemCollection5<T> ToMatchable<T>(System.Collections.Generic.IEnumerable<T> items)
    {
        return new FilteredSequence<T>(items);
    }

    /// <summary>
    /// Returns the first element, or null when items is null or empty. It cannot tell an empty
    /// sequence apart from one that starts with null.
    /// </summary>
    public static T FirstOrNull<T>(System.Collections.Generic.IEnumerable<T> items) where T : class
    {
        if (items != null) foreach (T item in items) return item;
        return default(T);
    }

    /// <summary>
    /// A missing key maps to itself. For example, with map {a→b}, key a gives b and key c gives c.
    /// </summary>
    public static T GetValueOrSelf<T>(System.Collections.Generic.IDictionary<T, T> map, T key)
    {
        T value;
        if (!map.TryGetValue(key, out value)) return key;
        return value;
    }

    /// <summary>
    /// Returns null when the key is absent, so it cannot tell that case apart from a key stored
    /// with a null value.
    /// </summary>
    public static V GetValueOrNull<K, V>(System.Collections.Generic.IDictionary<K, V> map, K key) where V : class
    {
        V value;
        if (!map.TryGetValue(key, out value)) return default(V);
        return value;
    }

    public static bool IsNullOrEmpty<T>(System.Collections.Generic.ICollection<T> items)
    {
        return items == null || items.Count < 1;
    }

    /// <summary>
    /// The result has the same length and order as items. A null items or selector throws
    /// NullReferenceException.
    /// </summary>
    public static TResult[] SelectArray<T, TResult>(T[] items, System.Func<T, TResult> selector)
    {
        int length = items.Length;
        TResult[] result = new TResult[length];
        for (int index = 0; index < length; index++) result[index] = selector.Invoke(items[index]);
        return result;
    }

    /// <summary>
    /// The array is sized from Count before enumerating. If fewer items are yielded, the final
    /// check throws InvalidOperationException. If more are yielded, the array write throws
    /// IndexOutOfRangeException first.
    /// </summary>
    public static TResult[] SelectToArray<T, TResult>(System.Collections.Generic.IReadOnlyCollection<T> items, System.Func<T, TResult> selector)
    {
        int count = items.Count;
        int index = 0;
        TResult[] result = new TResult[count];
        foreach (T item in items) result[index++] = selector.Invoke(item);
        if (index != count) throw new System.InvalidOperationException();
        return result;
    }

    public static System.Collections.Generic.IEnumerable<T> WrapEnumerable<T>(System.Collections.Generic.IEnumerable<T> items)
    {
        return new EnumerableWrapper<T>(items);
    }

    public static System.Collections.Generic.ICollection<T> WrapCollection<T>(System.Collections.Generic.ICollection<T> items)
    {
        return new CollectionWrapper<T>(items);
    }

    public static System.Collections.Generic.IDictionary<K, V> WrapDictionary<K, V>(System.Collections.Generic.IDictionary<K, V> map)
    {
        return new DictionaryWrapper<K, V>(map);
    }

    public static System.Collections.Generic.IList<T> WrapList<T>(System.Collections.Generic.IList<T> items)
    {
        return new ListWrapper<T>(items);
    }

    public static System.Collections.Generic.ISet<T> WrapSet<T>(System.Collections.Generic.ISet<T> items)
    {
        return new SetWrapper<T>(items);
    }

    /// <summary>
    /// When the key is absent, value is left as default and the method returns false. If
    /// TryGetValue found the key but Remove then fails, the dictionary is inconsistent and
    /// InvalidOperationException is thrown.
    /// </summary>
    public static bool TryRemove<K, V>(System.Collections.Generic.IDictionary<K, V> map, K key, out V value)
    {
        if (!map.TryGetValue(key, out value)) return false;
        if (!map.Remove(key)) throw new System.InvalidOperationException();
        return true;
    }

    /// <summary>
    /// Advances before reading, so each call consumes one element. A call on an exhausted
    /// enumerator throws InvalidOperationException instead of returning a stale Current.
    /// </summary>
    public static T NextValue<T>(System.Collections.Generic.IEnumerator<T> enumerator)
    {
        if (!enumerator.MoveNext()) throw new System.InvalidOperationException();
        return enumerator.Current;
    }

    /// <summary>
    /// An iterator method, so selector runs only as the result is enumerated. A null source throws
    /// at the first MoveNext, not when this method is called.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<TResult> SelectLazy<TSource, TResult>(System.Collections.Generic.IEnumerable<TSource> source, System.Func<TSource, TResult> selector)
    {
        foreach (TSource item in source) yield return selector.Invoke(item);
    }

    /// <summary>
    /// Uses the same Count-then-fill pattern as SelectToArray, with the same exceptions when Count
    /// and the enumerated items disagree.
    /// </summary>
    public static T[] ToArrayFromCollection<T>(System.Collections.Generic.IReadOnlyCollection<T> items)
    {
        int count = items.Count;
        int index = 0;
        T[] result = new T[count];
        foreach (T item in items) result[index++] = item;
        if (index != count) throw new System.InvalidOperationException();
        return result;
    }

    /// <summary>
    /// An empty sequence returns a fixed StringTable text. Otherwise the output is a prefix text,
    /// then the items separated by another table text, then ']'. For example, [1,2] gives prefix +
    /// "1" + separator + "2" + "]". The enumerator is disposed on every path.
    /// </summary>
    public static string FormatSequence<T>(System.Collections.Generic.IEnumerable<T> items)
    {
        using (System.Collections.Generic.IEnumerator<T> enumerator = items.GetEnumerator())
        {
            if (!enumerator.MoveNext()) return StringTable.Get(1247081004);
            System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.Get(1247211564));
            builder.Append(enumerator.Current);
            while (enumerator.MoveNext())
            {
                builder.Append(StringTable.Get(1247083913));
                builder.Append(enumerator.Current);
            }
            builder.Append(']');
            return builder.ToString();
        }
    }

    /// <summary>
    /// Returns false and leaves the map unchanged when the key already exists, instead of letting
    /// Add throw ArgumentException.
    /// </summary>
    public static bool TryAdd<K, V>(System.Collections.Generic.IDictionary<K, V> map, K key, V value)
    {
        if (map.ContainsKey(key)) return false;
        map.Add(key, value);
        return true;
    }
}
