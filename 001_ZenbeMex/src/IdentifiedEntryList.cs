/*
 * Keeps ChartAxisCrossing entries in a dictionary keyed by their ids and hands out fresh ids for
 * new ones. CreateEntry takes its id from NextId, which counts upward from the last id it handed
 * out. Ids freed by RemoveById or Clear are therefore not handed out again unless they lie above
 * that mark.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class IdentifiedEntryList : PropertyHolderBase, IEnumerable<ChartAxisCrossing>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Collections.Generic.Dictionary<int, ChartAxisCrossing> entries = new System.Collections.Generic.Dictionary<int, ChartAxisCrossing>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int lastId = -1;

	internal IdentifiedEntryList Clone()
	{
		IdentifiedEntryList obj = (IdentifiedEntryList)MemberwiseClone();
		// The clone gets its own dictionary filled with cloned entries, so adding or removing in
		// one list does not affect the other; lastId comes across through MemberwiseClone.
		obj.entries = new System.Collections.Generic.Dictionary<int, ChartAxisCrossing>();
		foreach (ChartAxisCrossing value in entries.Values)
		{
			obj.Add(value.Clone());
		}
		obj.TabStops(this.CloneProperties());
		return obj;
	}

	public IEnumerator<ChartAxisCrossing> GetEnumerator()
	{
		return entries.Values.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	internal void Add(ChartAxisCrossing entry)
	{
		// Dictionary.Add throws ArgumentException if an entry with the same id is already stored.
		entries.Add(entry.GetId(), entry);
	}

	internal ChartAxisCrossing CreateEntry()
	{
		ChartAxisCrossing entry = new ChartAxisCrossing();
		entry.SetId(NextId());
		Add(entry);
		return entry;
	}

	private int NextId()
	{
		int id = lastId;
		bool taken;
		do
		{
			taken = false;
			// Example: with lastId -1 and keys {0, 1, 3}, ids 0 and 1 are taken, so 2 is returned
			// and lastId becomes 2. The next call skips 3 and returns 4.
			id++;
			foreach (int key in entries.Keys)
			{
				if (key == id)
				{
					taken = true;
					break;
				}
			}
		}
		while (taken);
		lastId = id;
		return id;
	}

	internal void RemoveById(int id)
	{
		entries.Remove(id);
	}

	internal void Clear()
	{
		entries.Clear();
	}

	internal int Count()
	{
		return entries.Count;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ChartAxisCrossing this[int id]
	{
		get
		{
			// An id that is not stored throws KeyNotFoundException.
			return entries[id];
		}
	}
}
