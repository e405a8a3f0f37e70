/// <summary>
/// Adapts read-only dictionaries to the dictionary serializer base. Counting and listing entries
/// treat a null dictionary as empty. Building goes through a mutable Dictionary that is filled
/// entry by entry and then wrapped as read-only. The container passed between the build steps is
/// typed as object, so it must be the Dictionary made by CreateContainer.
/// </summary>
internal sealed class DictionaryStoreAdapter<T0, T1> : DictionarySerializer<T0, T1, global::System.Collections.Generic.IReadOnlyDictionary<T0, T1>>
{
    protected override int GetCount(global::System.Collections.Generic.IReadOnlyDictionary<T0, T1> dictionary)
    {
        return dictionary?.Count ?? 0;
    }

    protected override global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<T0, T1>> GetEntries(global::System.Collections.Generic.IReadOnlyDictionary<T0, T1> dictionary)
    {
        var source = dictionary;

        // As an iterator, this runs lazily, so the null check happens on first enumeration rather
        // than when GetEntries is called.
        static global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<T0, T1>> Iterate(global::System.Collections.Generic.IReadOnlyDictionary<T0, T1> map)
        {
            if (map == null)
            {
                yield break;
            }

            foreach (var entry in map)
            {
                yield return entry;
            }
        }

        return Iterate(source);
    }

    protected override object CreateContainer(int capacity)
    {
        return new global::System.Collections.Generic.Dictionary<T0, T1>(capacity);
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate or null key, so repeated keys in the input make the
    /// build fail.
    /// </summary>
    protected override void AddEntry(object container, T0 key, T1 value)
    {
        ((global::System.Collections.Generic.Dictionary<T0, T1>)container).Add(key, value);
    }

    protected override global::System.Collections.Generic.IReadOnlyDictionary<T0, T1> FinishContainer(object container)
    {
        return new global::System.Collections.ObjectModel.ReadOnlyDictionary<T0, T1>((global::System.Collections.Generic.Dictionary<T0, T1>)container);
    }
}
