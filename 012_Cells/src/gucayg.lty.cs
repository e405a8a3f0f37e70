/*
 * Read-only dictionary view that forwards every member, including lookups through LookupValue, to
 * the wrapped IDictionary. It keeps the reference rather than a copy, so changes to the wrapped
 * dictionary show through.
 */
using System;
using System.Collections;

sealed class DictionaryWrapper : ReadOnlyDictionaryBase
{
	private readonly IDictionary dictionary;

	public DictionaryWrapper(IDictionary fyk)
	{
        dictionary = fyk;
	}
	
	public override bool Contains(object key)
	{
		return dictionary.Contains(key);
	}

    public override void CopyTo(Array array, int index)
	{
        dictionary.CopyTo(array, index);
    }

    public override int Count => dictionary.Count;

    public override IDictionaryEnumerator GetEnumerator()
	{
		return dictionary.GetEnumerator();
	}

    public override bool IsFixedSize => dictionary.IsFixedSize;

    public override bool IsSynchronized => dictionary.IsSynchronized;

    public override object SyncRoot => dictionary.SyncRoot;

    public override ICollection Keys => dictionary.Keys;

    public override ICollection Values => dictionary.Values;

    protected override object LookupValue(object key)
	{
		// A missing key yields whatever the wrapped dictionary's indexer returns for it.
		return dictionary[key];
	}
}
