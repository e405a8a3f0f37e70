/*
 * Keeps an append-only list of entries addressed by 1-based indexes: ResolveIndex appends an entry
 * and returns the new count as its index, ResolveEntry maps an index back to an entry, and
 * ApplyToEach stamps one offset onto every entry and writes them in insertion order.
 */
using System.Collections.Generic;

internal sealed class ItemRegistry2 : IIndexResolver
{
	private readonly List<EscherBse> entries;

	public ItemRegistry2()
	{
		this.entries = new List<EscherBse>();
	}

	EscherBse IIndexResolver.ResolveEntry(int index)
	{
		if (this.entries.Count == 0)
		{
			return null;
		}
		// With 3 entries, index 2 gives entries[1] and index 5 clamps to the last entry; an empty
		// list gives null.
		return this.entries[(index <= this.entries.Count) ? (index - 1) : (this.entries.Count - 1)];
	}

	int IIndexResolver.ResolveIndex(EscherBse entry)
	{
		this.entries.Add(entry);
		return this.entries.Count;
	}

	internal void ApplyToEach(RecordWriter6 writer, int offset)
	{
		foreach (EscherBse entry in this.entries)
		{
			entry.Offset = (uint)offset;
			entry.WriteTo(writer);
		}
	}
}
