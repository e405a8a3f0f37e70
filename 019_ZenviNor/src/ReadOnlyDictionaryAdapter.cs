using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Serializes read-only dictionaries by filling a mutable Dictionary while reading and wrapping it
/// only when all entries are in.
/// </summary>
internal sealed class ReadOnlyDictionaryAdapter<T0, T1> : DictionarySerializer<T0, T1, ReadOnlyDictionary<T0, T1>>
{
    /// <summary>
    /// A null dictionary counts as empty, so it is written the same way as one with no entries.
    /// </summary>
    protected override int GetCount(ReadOnlyDictionary<T0, T1> dictionary)
    {
        if (dictionary == null)
        {
            return 0;
        }
        return dictionary.Count;
    }

    protected override IEnumerable<KeyValuePair<T0, T1>> GetEntries(ReadOnlyDictionary<T0, T1> dictionary)
    {
        // Null yields no entries, matching the zero count above.
        if (dictionary == null)
        {
            yield break;
        }
        foreach (KeyValuePair<T0, T1> entry in dictionary)
        {
            yield return entry;
        }
    }

    /// <summary>
    /// Capacity is the entry count read from the stream, so the dictionary does not resize while
    /// filling.
    /// </summary>
    protected override object CreateContainer(int capacity)
    {
        return new Dictionary<T0, T1>(capacity);
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so a stream holding the same key twice fails
    /// instead of silently overwriting.
    /// </summary>
    protected override void AddEntry(object container, T0 key, T1 value)
    {
        ((Dictionary<T0, T1>)container).Add(key, value);
    }

    /// <summary>
    /// The read-only wrapper keeps a reference to the filled dictionary, so the container must not
    /// be changed after this point.
    /// </summary>
    protected override ReadOnlyDictionary<T0, T1> FinishContainer(object container)
    {
        return new ReadOnlyDictionary<T0, T1>((Dictionary<T0, T1>)container);
    }
}
