/*
 * Ordered list of ShapeIdentity items with add, index, remove, clear, count and enumeration. Clone
 * builds a new collection holding each item's own Clone result in the same order.
 */
using System.Collections.Generic;

internal sealed class SegmentCollection : IEnumerable<ShapeIdentity>, System.Collections.IEnumerable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly List<ShapeIdentity> items = new List<ShapeIdentity>();
	internal void Add(ShapeIdentity d)
	{
		this.items.Add(d);
	}
	/// <summary>
	/// Indexes straight into the list, so an index outside 0 to count − 1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal ShapeIdentity this[int d]
	{
		get
		{
			return this.items[d];
		}
	}
	public IEnumerator<ShapeIdentity> GetEnumerator()
	{
		return this.items.GetEnumerator();
	}
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
	internal void RemoveAt(int d)
	{
		this.items.RemoveAt(d);
	}
	internal void Clear()
	{
		this.items.Clear();
	}
	internal int GetCount()
	{
		return this.items.Count;
	}
	internal SegmentCollection Clone()
	{
		SegmentCollection d = new SegmentCollection();
		foreach (ShapeIdentity x in this)
		{
			d.Add(x.Clone());
		}
		return d;
	}
}
