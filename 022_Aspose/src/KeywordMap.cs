/*
 * Maps each added name to itself, with an isLocked flag toggled by Lock and Unlock; AddName throws
 * ArgumentException on a duplicate name.
 */
using System.Collections.Generic;

internal sealed class KeywordMap : Dictionary<string, string>
{
	private bool isLocked;

	public void AddName(string name)
	{
		Add(name, name);
	}

	public bool ContainsName(string name)
	{
		return ContainsKey(name);
	}

	public int NameCount()
	{
		return Keys.Count;
	}

	public bool IsLocked()
	{
		return isLocked;
	}

	internal void Unlock()
	{
		isLocked = false;
	}

	internal void Lock()
	{
		isLocked = true;
	}
}
