/*
 * Typed list of FileEntryInfo built on CollectionBase: Add appends to the inner list, and the
 * indexer casts entries back by position.
 */
using System.Collections;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

internal sealed class EntryCollection3 : CollectionBase
{
	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FileEntryInfo this[int index]
	{
		get
		{
			return (FileEntryInfo)base.InnerList[index];
		}
	}

	internal void Add(FileEntryInfo entry)
	{
		InnerList.Add(entry);
	}
}
