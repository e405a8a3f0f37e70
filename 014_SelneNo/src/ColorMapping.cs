/*
 * Holds a list of TypedItem entries for a binary record of a given size, exposing only the entry
 * count and indexed reads; the list starts empty.
 */
using System.Collections.Generic;

internal sealed class ColorMapping : BinaryRecord
{
	private List<TypedItem> items;

	internal ColorMapping(long size)
		: base(size)
	{
		items = new List<TypedItem>();
	}

	public int GetCount()
	{
		return items.Count;
	}

	public TypedItem GetItem(int index)
	{
		return items[index];
	}

	private sealed class IndexPair
	{
		public ushort First;

		public ushort Second;

		public IndexPair(ushort first, ushort second)
		{
			First = first;
			Second = second;
		}
	}
}
