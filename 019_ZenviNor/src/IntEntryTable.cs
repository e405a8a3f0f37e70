/*
 * Keeps a set of integers in a Hashtable, with each integer as both key and value, and enumerates
 * the keys. The lock flag only records a state: AddEntry and RemoveEntry do not consult it.
 */
using System.Collections;

internal sealed class IntEntryTable : IEnumerable
{
	public IntEntryTable()
	{
		this.entries = new Hashtable();
	}

	public void AddEntry(int value)
	{
		// Hashtable.Add throws ArgumentException on a duplicate, so each integer can be added only
		// once.
		this.entries.Add(value, value);
	}

	public void RemoveEntry(int value)
	{
		this.entries.Remove(value);
	}

	public bool HasEntry(int value)
	{
		return this.entries.ContainsKey(value);
	}

	public int GetCount()
	{
		return this.entries.Keys.Count;
	}

	public void ClearEntries()
	{
		this.entries.Clear();
	}

	public bool IsLocked()
	{
		return this.isLocked;
	}

	internal void Unlock()
	{
		this.isLocked = false;
	}

	internal void Lock()
	{
		this.isLocked = true;
	}

	public IEnumerator GetEnumerator()
	{
		return this.entries.Keys.GetEnumerator();
	}

	private bool isLocked;

	private Hashtable entries;
}
