/*
 * Keeps StoredItem objects in an untyped list, with a typed read-only indexer and add methods that
 * return each new item's zero-based position.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ItemList7 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[IndexerName("cdpc")]
	public StoredItem this[int index] => (StoredItem)base.InnerList[index];

	public int AddItem()
	{
		base.InnerList.Add(new StoredItem());
		// Count - 1 is the slot just filled, so the third add returns 2.
		return base.InnerList.Count - 1;
	}

	internal int AddItem(StoredItem value)
	{
		base.InnerList.Add(value);
		return base.InnerList.Count - 1;
	}
}
