/*
 * Typed list of ShapeNode2 items, where AddItem returns the new index and the indexer casts back.
 */
using System.Collections;

internal sealed class ItemCollection2 : CollectionBase
{
	internal string Caption;

	internal bool IsActive;

	public ShapeNode2 this[int index] => (ShapeNode2)InnerList[index];

	internal int AddItem(ShapeNode2 item)
	{
		return InnerList.Add(item);
	}
}
