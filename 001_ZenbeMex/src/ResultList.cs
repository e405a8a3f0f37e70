/*
 * Ordered list of BorderStyleTarget items that can be enumerated and acts as a node that is never
 * a leaf. The indexer exposes each item as a CellFormatting through casts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ResultList : INode, IEnumerable<BorderStyleTarget>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<BorderStyleTarget> items = new List<BorderStyleTarget>();

	internal void Add(BorderStyleTarget d)
	{
		items.Add(d);
	}

	internal void Insert(int d, BorderStyleTarget e)
	{
		items.Insert(d, e);
	}

	public override int GetHashCode()
	{
		int num = 0;
		foreach (BorderStyleTarget item in items)
		{
			if (item != null)
			{
				// Null items are skipped. For two items with hashes a and b, the result is
				// (a*397)^b, and an empty list hashes to 0.
				num = num * 397 ^ item.GetHashCode();
			}
		}
		return num;
	}

	public IEnumerator<BorderStyleTarget> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	[IndexerName("Formatting")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellFormatting this[int d]
	{
		get
		{
			// The getter throws InvalidCastException when the stored item is not a CellFormatting.
			return (CellFormatting)items[d];
		}
		set
		{
			items[d] = (BorderStyleTarget)value;
		}
	}

	[SpecialName]
	public bool IsLeaf()
	{
		return false;
	}

	internal int Count()
	{
		return items.Count;
	}
}
