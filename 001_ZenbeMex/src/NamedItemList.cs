/*
 * Wraps a private List of IRunNode items that callers can enumerate, index and count but change
 * only through internal methods. Order follows the adds and inserts, and duplicates are kept.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class NamedItemList : IEnumerable<IRunNode>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<IRunNode> items = new List<IRunNode>();

	public IEnumerator<IRunNode> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Builds the IRunNode from the name and font key and appends it at the end.
	/// </summary>
	internal void AddNamed(string name, FontKey fontKey)
	{
		items.Add(new IRunNode(name, fontKey));
	}

	internal void Add(IRunNode item)
	{
		items.Add(item);
	}

	internal void Insert(int index, IRunNode item)
	{
		items.Insert(index, item);
	}

	/// <summary>
	/// Removes only the first matching item and does nothing if none matches.
	/// </summary>
	internal void Remove(IRunNode item)
	{
		items.Remove(item);
	}

	internal void Clear()
	{
		items.Clear();
	}

	/// <summary>
	/// Read-only indexer; an index outside 0 to count minus one throws as List does.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IRunNode this[int index]
	{
		get
		{
			return items[index];
		}
	}

	internal int GetCount()
	{
		return items.Count;
	}
}
