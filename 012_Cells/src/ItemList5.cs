/*
 * Typed list of ItemRecord values; AddItem appends an item and returns its index.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class ItemList5 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ItemRecord this[int index] => (ItemRecord)InnerList[index];

	internal int AddItem(ItemRecord item)
	{
		InnerList.Add(item);
		return InnerList.Count - 1;
	}
}
