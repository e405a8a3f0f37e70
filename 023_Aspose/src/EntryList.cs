/*
 * Holds the ChunkEntry items read for one block: ReadEntries fills the list, and the indexer,
 * Count and GetEntries expose it.
 */
using System.Collections.Generic;

internal sealed class EntryList : BlockBase
{
	private System.Collections.Generic.List<ChunkEntry> entries = new System.Collections.Generic.List<ChunkEntry>();

	internal EntryList(long offset, long length)
		: base(offset, length)
	{
	}

	public int Count()
	{
		return entries.Count;
	}

	public ChunkEntry this[int index] => entries[index];

	public ChunkEntry[] GetEntries()
	{
		return entries.ToArray();
	}

	internal override void ReadEntries(RecordWriter6 writer)
	{
		// Must run before the ushort list is read; one entry is then added per value, in list
		// order.
		writer.d(civ);
		System.Collections.Generic.List<ushort> list = BlockBase.d(writer);
		for (int i = 0; i < list.Count; i++)
		{
			entries.Add(BlockBase.d(new ChunkEntry(civ, list[i]), writer));
		}
	}
}
