/*
 * Keeps strings in a Hashtable keyed by the string itself, and enumeration yields those keys.
 * Adding a duplicate throws, as Hashtable.Add does. The locked flag is only stored and reported;
 * no method here checks it.
 */
using System.Collections;

internal sealed class StringSet : IEnumerable
{
	private bool locked;

	private Hashtable entries;

	public StringSet()
	{
		entries = new Hashtable();
	}

	public void Add(string value)
	{
		entries.Add(value, value);
	}

	public void Remove(string value)
	{
		entries.Remove(value);
	}

	public bool Contains(string value)
	{
		bool result = entries.ContainsKey(value);
		
		return result;
	}

	public int CountEntries()
	{
		int result = entries.Keys.Count;
		
		return result;
	}

	public void Clear()
	{
		entries.Clear();
	}

	public bool IsLocked()
	{
		return locked;
	}

	internal void Unlock()
	{
		locked = false;
	}

	internal void Lock()
	{
		locked = true;
	}

	public IEnumerator GetEnumerator()
	{
		return entries.Keys.GetEnumerator();
	}
}
