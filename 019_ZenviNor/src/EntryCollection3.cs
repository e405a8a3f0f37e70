/*
 * Keeps an owner and a list of IndexedRange entries for a start and length span, and GetEntries
 * returns a separate array copy.
 */
using System.Collections.Generic;

internal sealed class EntryCollection3 : DwfRecordBase
{
	private GlyphIndexMap owner;

	private List<IndexedRange> entries = new List<IndexedRange>();

	internal EntryCollection3(long start, long length)
		: base(start, length)
	{
	}

	public GlyphIndexMap GetOwner()
	{
		return owner;
	}

	public IndexedRange[] GetEntries()
	{
		return entries.ToArray();
	}
}
