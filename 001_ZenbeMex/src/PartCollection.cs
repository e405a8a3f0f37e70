/*
 * Holds an ordered list of n1a parts and combines their e() lengths, where int.MinValue marks a
 * part whose length is unknown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class PartCollection : IEnumerable<n1a>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<n1a> items = new List<n1a>();

	/// <summary>
	/// An empty collection counts as having known lengths.
	/// </summary>
	internal bool HasKnownLengths()
	{
		foreach (n1a item in items)
		{
			if (item.e() == int.MinValue)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Any unknown length makes the total int.MinValue: lengths 10 and 20 give 30, while 10 and
	/// int.MinValue give int.MinValue. An empty collection gives 0.
	/// </summary>
	internal int GetTotalLength()
	{
		int total = 0;
		foreach (n1a item in items)
		{
			if (item.e() == int.MinValue)
			{
				return int.MinValue;
			}
			total += item.e();
		}
		return total;
	}

	public IEnumerator<n1a> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	internal void Add(n1a item)
	{
		items.Add(item);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal n1a this[int index] => items[index];

	internal int GetCount()
	{
		return items.Count;
	}
}
