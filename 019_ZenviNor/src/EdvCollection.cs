/*
 * Typed wrapper over CollectionBase holding ResourcePair2 items; reads cast each stored item back.
 */
using System.Collections;

internal sealed class EdvCollection : CollectionBase
{
	public ResourcePair2 this[int index]
	{
		get
		{
			return (ResourcePair2)List[index];
		}
	}

	public void AddEdv(ResourcePair2 item)
	{
		List.Add(item);
	}
}
