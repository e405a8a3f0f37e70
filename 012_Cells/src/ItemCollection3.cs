/*
 * Typed list of Polyline items on CollectionBase's InnerList. AddItem appends, and the indexer
 * casts back and throws on an out-of-range index.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ItemCollection3 : CollectionBase
{
	[IndexerName("cdby")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Polyline this[int index]
	{
		get
		{
			return (Polyline)base.InnerList[index];
		}
	}

	internal void AddItem(Polyline item)
	{
		base.InnerList.Add(item);
	}
}
