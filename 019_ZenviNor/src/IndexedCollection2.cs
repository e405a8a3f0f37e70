/*
 * Sets up the inherited item list and index-to-item map after each base constructor.
 */
using System.Collections.Generic;

internal sealed class IndexedCollection2 : IndexedItemList
{
	public IndexedCollection2(EncodedRecordAttribute bblock, int index) : base(bblock, index)
	{
		InitializeCollections();
	}
	public IndexedCollection2(EncodedRecordAttribute bblock, string msg) : base(bblock, msg)
	{
		InitializeCollections();
	}
	public IndexedCollection2(EncodedRecordAttribute bblock, string msg, int size) : base(bblock, msg, size)
	{
		// A size of 0 uses default capacities. Any other size presizes both collections, and a
		// negative one makes the List constructor throw ArgumentOutOfRangeException.
		if (size == 0)
		{
			InitializeCollections();
		}
		else
		{
			items = new System.Collections.Generic.List<EntityBase>(size);
			itemsByIndex = new System.Collections.Generic.Dictionary<int, EntityBase>(size);
		}
	}
	private void InitializeCollections()
	{
		items = new System.Collections.Generic.List<EntityBase>();
		itemsByIndex = new System.Collections.Generic.Dictionary<int, EntityBase>();
	}
}
