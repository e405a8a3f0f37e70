/*
 * Keeps CachedEntry items in a CollectionBase with a read-only typed indexer; AddItem appends to
 * InnerList directly, so CollectionBase's insert hooks do not run.
 */
using System;
using System.Collections;

internal sealed class ItemList8 : CollectionBase
{
	[System.Runtime.CompilerServices.IndexerName("Item")]
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public CachedEntry this[int index]
	{
		get
		{
			return (CachedEntry)this.InnerList[index];
		}
	}

	public void AddItem(CachedEntry item)
	{
		this.InnerList.Add(item);
	}
}
