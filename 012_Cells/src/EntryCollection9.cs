/*
 * ArrayList-backed list of CollectionEntry items. Entries are added one at a time, built from a
 * palette and channel, or rebuilt in bulk from another collection, and then read back by index.
 */
using System;
using System.Collections;

internal sealed class EntryCollection9 : System.Collections.CollectionBase
{
	/// <summary>
	/// Each source entry is passed to tcs on a fresh CollectionEntry, so this list holds new
	/// instances instead of sharing the source's.
	/// </summary>
	internal void AppendAll(EntryCollection9 source)
	{
		for (int i = 0; i < source.Count; i++)
		{
			CollectionEntry entry = new CollectionEntry();
			entry.tcs(source[i]);
			this.InnerList.Add(entry);
		}
	}

	[System.Runtime.CompilerServices.IndexerName("Entry")]
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public CollectionEntry this[int index]
	{
		get
		{
			// An index at or past Count throws ArgumentException with the index appended to the
			// message. A negative index reaches the ArrayList indexer, which throws
			// ArgumentOutOfRangeException.
			if (index >= this.InnerList.Count)
			{
				throw new ArgumentException(StringPool.Lookup(-187700149) + index.ToString());
			}
			return (CollectionEntry)this.InnerList[index];
		}
	}

	public int AddEntry(ColorPalette2 palette, int channel)
	{
		this.InnerList.Add(new CollectionEntry(palette, channel));
		// Returns the new entry's index, which is the last position.
		return this.Count - 1;
	}

	public int AddItem(CollectionEntry item)
	{
		return this.InnerList.Add(item);
	}
}
