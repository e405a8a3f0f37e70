/*
 * Holds entries in a non-generic list. The indexer and GetItemAt cast the same stored item to
 * different types.
 */
using System.Collections;

internal sealed class EntryCollection15 : CollectionBase, iey
{
	public DocumentHost this[int index]
	{
		get
		{
			return (DocumentHost)base.InnerList[index];
		}
	}

	internal ChartArea GetItemAt(int index)
	{
		return (ChartArea)base.InnerList[index];
	}

	public void AddEntry(DocumentHost entry)
	{
		base.InnerList.Add(entry);
	}
}
