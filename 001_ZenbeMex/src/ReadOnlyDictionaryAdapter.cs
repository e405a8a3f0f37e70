/*
 * Presents an IDictionary through ReadOnlyDictionaryBase by passing each read member on to the
 * wrapped dictionary. The dictionary is held by reference, so later changes to it show through the
 * adapter. Keys and Values are wrapped in a new CollectionAdapter on each access.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ReadOnlyDictionaryAdapter<T0, T1> : ReadOnlyDictionaryBase<T0, T1>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IDictionary<T0, T1> dictionary;

    internal ReadOnlyDictionaryAdapter(IDictionary<T0, T1> p0)
    {
        // A null dictionary is rejected here, so no other member needs a null check.
        if (p0 == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077836998));
        }
        this.dictionary = p0;
    }

    public override bool Contains(KeyValuePair<T0, T1> p0)
    {
        return this.dictionary.Contains(p0);
    }

    public override bool ContainsKey(T0 p0)
    {
        return this.dictionary.ContainsKey(p0);
    }

    public override void CopyTo(KeyValuePair<T0, T1>[] p0, int p1)
    {
        this.dictionary.CopyTo(p0, p1);
    }

    public override int Count
    {
        get
        {
            return this.dictionary.Count;
        }
    }

    public override IEnumerator<KeyValuePair<T0, T1>> GetEnumerator()
    {
        return this.dictionary.GetEnumerator();
    }

    public override ICollection<T0> Keys
    {
        get
        {
            // A new adapter is built on every read, so two reads return different wrapper objects
            // over the same key collection.
            return new CollectionAdapter<T0>(this.dictionary.Keys);
        }
    }

    public override bool TryGetValue(T0 p0, out T1 p1)
    {
        return this.dictionary.TryGetValue(p0, out p1);
    }

    public override ICollection<T1> Values
    {
        get
        {
            return new CollectionAdapter<T1>(this.dictionary.Values);
        }
    }

    protected override T1 GetValue(T0 p0)
    {
        // Under the IDictionary contract, a missing key makes this indexer throw
        // KeyNotFoundException; TryGetValue is the form that does not throw.
        return this.dictionary[p0];
    }
}
