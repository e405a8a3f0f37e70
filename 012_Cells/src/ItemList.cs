/*
 * A CollectionBase whose indexer casts each stored item to Measurement, so an item of another type
 * throws there.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ItemList : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string label;

	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Measurement this[int index] => (Measurement)base.InnerList[index];

	/// <summary>
	/// True for an empty list too; null items are skipped.
	/// </summary>
	internal bool HasNoFrameItems()
	{
		for (int i = 0; i < base.Count; i++)
		{
			object item = base.InnerList[i];
			if (item != null && item is TextRun3)
			{
				return false;
			}
		}
		return true;
	}
}
