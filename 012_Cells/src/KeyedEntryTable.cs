/*
 * Keeps ConnectionInfo entries indexed twice, by name and by target, so GetOrAdd hands out one
 * name per distinct target. External absolute paths get a pooled prefix and are escaped; other
 * targets are joined onto tableName. The normalized target is then looked up, and a miss creates a
 * new name from a pooled prefix plus nextId, starting at 1.
 */
using System.Diagnostics;

internal sealed class KeyedEntryTable : System.Collections.IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string tableName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TableDirectory entriesByName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TableDirectory entriesByTarget;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int nextId = 1;

	public KeyedEntryTable(string name)
	{
		tableName = name;
		entriesByName = new TableDirectory(true);
		entriesByTarget = new TableDirectory(false);
	}

	public string GetOrAdd(string displayName, string target, bool isExternal)
	{
		if (isExternal)
		{
			if (UriPathHelper.IsAbsolutePath(target))
			{
				target = StringPool.Lookup(-187804509) + target;
				target = UriPathHelper.EscapeUnsafe(target);
			}
		}
		else
		{
			target = PathUtil.Combine(tableName, target);
		}
		ConnectionInfo info = (ConnectionInfo)entriesByTarget[target];
		if (info != null)
		{
			return info.GetName();
		}
		string name = StringPool.Lookup(-187698922) + nextId;
		nextId++;
		Add(name, displayName, target, isExternal);
		return name;
	}

	/// <summary>
	/// Stores target exactly as given and does not advance nextId, so GetOrAdd finds the entry only
	/// if target is already in normalized form.
	/// </summary>
	public void Add(string name, string displayName, string target, bool isExternal)
	{
		ConnectionInfo value = new ConnectionInfo(name, displayName, target, isExternal);
		entriesByName[name] = value;
		entriesByTarget[target] = value;
	}

	public ConnectionInfo Find(string name)
	{
		return (ConnectionInfo)entriesByName[name];
	}

	/// <summary>
	/// Linear scan that returns the first entry with a matching display name, or null.
	/// </summary>
	public ConnectionInfo FindByValue(string displayName)
	{
		foreach (ConnectionInfo info in entriesByName.GetValueList())
		{
			if (info.GetDisplayName() == displayName)
			{
				return info;
			}
		}
		return null;
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return entriesByName.GetValueList().GetEnumerator();
	}

	public int Count()
	{
		return entriesByName.Count;
	}

	public string GetTableName()
	{
		return tableName;
	}
}
