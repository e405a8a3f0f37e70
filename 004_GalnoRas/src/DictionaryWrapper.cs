/*
 * Exposes an IDictionary through the ReadOnlyLookup base by forwarding each shown member straight
 * to the wrapped map without copying it. Later changes to the map are visible through the wrapper.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class DictionaryWrapper : ReadOnlyLookup
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IDictionary map;

	public DictionaryWrapper(IDictionary map)
	{
		this.map = map;
	}

	public override bool Contains(object key)
	{
		return map.Contains(key);
	}

	public override void CopyTo(Array array, int offset)
	{
		map.CopyTo(array, offset);
	}

	public override int Count => map.Count;

	public override IDictionaryEnumerator GetEnumerator()
	{
		return map.GetEnumerator();
	}

	public override bool IsFixedSize => map.IsFixedSize;

	public override bool IsSynchronized => map.IsSynchronized;

	public override object SyncRoot => map.SyncRoot;

	public override ICollection Keys => map.Keys;

	public override ICollection Values => map.Values;

	/// <summary>
	/// A missing key yields whatever the wrapped map's indexer returns for it.
	/// </summary>
	protected override object GetValue(object key)
	{
		return map[key];
	}
}
