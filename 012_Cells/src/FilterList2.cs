/*
 * Typed list of aff items tied to an owning CellRangeCollection3, plus a start and end index that
 * callers can read and change. Items come in directly, by name and value through the owner's
 * source list, or as fresh copies of another list's items.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class FilterList2 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private CellRangeCollection3 owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int startIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int endIndex;

	internal FilterList2(CellRangeCollection3 owner, int startIndex, int endIndex)
	{
		this.owner = owner;
		this.startIndex = startIndex;
		this.endIndex = endIndex;
	}

	internal CellRangeCollection3 GetOwner()
	{
		return owner;
	}

	public int GetStartIndex()
	{
		return startIndex;
	}

	internal void SetStartIndex(int index)
	{
		startIndex = index;
	}

	public int GetEndIndex()
	{
		return endIndex;
	}

	internal void SetEndIndex(int index)
	{
		endIndex = index;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public aff this[int index] => (aff)InnerList[index];

	public int AddByName(string name, string value)
	{
		// The index returned by pem picks the NamePair2 that is handed to the new item's shq.
		int index = owner.GetSourceList().onn.bcyr().pem(name, value);
		NamePair2 font = owner.GetSourceList().onn.bcyr()[index];
		aff item = new aff(this);
		item.shq(font);
		InnerList.Add(item);
		return Count - 1;
	}

	internal int Append(aff item)
	{
		InnerList.Add(item);
		return Count - 1;
	}

	internal void CopyFrom(FilterList2 source)
	{
		// Existing items are dropped first, and each copy is a new aff bound to this list rather
		// than a shared source item.
		InnerList.Clear();
		for (int i = 0; i < source.InnerList.Count; i++)
		{
			aff original = (aff)source.InnerList[i];
			aff copy = new aff(this);
			copy.shq(original);
			InnerList.Add(copy);
		}
	}
}
