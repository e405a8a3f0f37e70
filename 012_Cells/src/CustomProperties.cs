using System;
using System.Collections.Generic;
using System.Diagnostics;

#pragma warning disable 1591

internal sealed class CustomProperties : System.Collections.CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<string> names;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string category = StringPool.Lookup(-188057074);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int ownerIndex = - 1;

	internal CustomProperties()
	{
	}

	/// <summary>
	/// Each copy is added with this list as owner before beph(entry) fills it.
	/// </summary>
	internal void CopyFrom(CustomProperties source)
	{
		ownerIndex = source.ownerIndex;
		category = source.category;
		foreach (LinkEntry entry in source)
		{
			LinkEntry copy = new LinkEntry(this);
			AddEntry(copy);
			copy.beph(entry);
		}
	}

	/// <summary>Adds a new entry with the given name and value.</summary>
	/// <param name="name">The entry name.</param>
	/// <param name="value">The value.</param>
	/// <returns>The index of the new entry.</returns>
	public int Add(string name, string value)
	{
		return Add(name, value, (string)null);
	}

	/// <summary>Adds a new entry with the given name, value and query.</summary>
	/// <param name="name">The entry name.</param>
	/// <param name="value">The value.</param>
	/// <param name="query">The query.</param>
	/// <returns>The index of the new entry.</returns>
	public int Add(string name, string value, string query)
	{
		LinkEntry entry = new LinkEntry(this);
		entry.beph(name);
		entry.bepi(value);
		// A non-null query without ':' gets a prefix from StringPool, and a null query stays null.
		if (query != null && (query.IndexOf(':') == -1))
		{
			query = StringPool.Lookup(-188057083) + query;
		}
		entry.beow = query;
		InnerList.Add(entry);
		return InnerList.Count - 1;
	}

	internal int AddEntry(LinkEntry entry)
	{
		InnerList.Add(entry);
		return InnerList.Count - 1;
	}

	/// <summary>Gets the entry at a specified index.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public LinkEntry this[int index]
	{
		get
		{
			return (LinkEntry) InnerList[index];
		}
	}

	/// <summary>
	/// Returns the first entry whose bepi() equals name under ordinal comparison, or null.
	/// </summary>
	public LinkEntry Find(string name)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].bepi() == name)
			{
				return this[i];
			}
		}
		return null;
	}
}
