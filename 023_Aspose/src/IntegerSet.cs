/*
 * Keeps a set of integers as the keys of a Hashtable, with a separate lock flag that Lock and
 * Unlock toggle. Enumeration yields the stored keys.
 */
using System.Collections;

internal sealed class IntegerSet : IEnumerable
{
	private bool locked;

	private Hashtable table;

	public IntegerSet()
	{
		this.table = new Hashtable();
	}

	public void AddValue(int key)
	{
		// Hashtable.Add throws if the key is already present, so adding a duplicate fails instead
		// of being ignored.
		this.table.Add(key, key);
	}

	public void RemoveValue(int key)
	{
		this.table.Remove(key);
	}

	public bool Contains(int key)
	{
		return this.table.ContainsKey(key);
	}

	public int GetCount()
	{
		return this.table.Keys.Count;
	}

	public void Clear()
	{
		this.table.Clear();
	}

	public bool IsLocked()
	{
		return this.locked;
	}

	internal void Unlock()
	{
		this.locked = false;
	}

	internal void Lock()
	{
		this.locked = true;
	}

	public IEnumerator GetEnumerator()
	{
		return this.table.Keys.GetEnumerator();
	}
}
