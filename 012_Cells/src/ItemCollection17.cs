/*
 * A typed wrapper over the base class's inner list of CollectionItem2 entries. The indexer casts
 * with as, so an entry of another type reads as null. AddItem rejects null, and RemoveAll empties
 * the list.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
sealed class ItemCollection17 : ItemCollectionBase, System.Collections.IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)][IndexerName("ItemAt")]
	internal CollectionItem2 this[int index]
	{
		get
		{
			return base.InnerList[index] as CollectionItem2;
		}
	}
	internal void CopyItemsTo(CollectionItem2[] array, int index)
	{
		base.InnerList.CopyTo((System.Array)array, index);
	}
	internal void AddItem(CollectionItem2 item)
	{
		if (item == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-187774551));
		}
		base.InnerList.Add((object)item);
	}
	internal void RemoveAll()
	{
		base.InnerList.Clear();
	}
}
