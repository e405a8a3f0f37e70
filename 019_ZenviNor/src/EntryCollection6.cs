/*
 * Keeps an ordered list of IndexedBuffer2 entries for a record at a given position, with count,
 * indexed access, an array copy and lookup by a four-character name.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class EntryCollection6 : DwfRecordBase
{
	private sealed class RecordHeader
	{
		public ushort Type;

		public String Name = String.Empty;
	}

	private System.Collections.Generic.List<IndexedBuffer2> entries;

	internal EntryCollection6(long position)
		: base(position)
	{
		entries = new System.Collections.Generic.List<IndexedBuffer2>();
	}

	public int GetEntryCount()
	{
		return entries.Count;
	}

	[IndexerName("Entry")]
	public IndexedBuffer2 this[int index]
	{
		get
		{
			return entries[index];
		}
	}

	public IndexedBuffer2[] ToArray()
	{
		return entries.ToArray();
	}

	public IndexedBuffer2 FindByCode(String code)
	{
		// Any code whose length is not exactly four is rejected before searching, and a null code
		// fails on Length.
		if (code.Length != 4)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923717078));
		}
		// The first entry whose name equals the code, compared ordinally, wins, and no match
		// returns null.
		foreach (IndexedBuffer2 entry in entries)
		{
			if (!entry.GetName().Equals(code))
			{
				continue;
			}
			return entry;
		}
		return null;
	}
}
