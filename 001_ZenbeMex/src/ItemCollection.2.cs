/// <summary>
/// Keeps Item values in insertion order in a private list, with add, remove, indexed read and
/// enumeration, plus positional content comparison and an order-sensitive hash.
/// </summary>
internal sealed class ItemCollection : System.Collections.Generic.IEnumerable<Item>, System.Collections.IEnumerable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.List<Item> items = new System.Collections.Generic.List<Item>();

	public ItemCollection()
	{
	}

	internal void Add(Item d)
	{
		items.Add(d);
	}

	internal void Remove(Item d)
	{
		items.Remove(d);
	}

	internal void RemoveAt(int d)
	{
		items.RemoveAt(d);
	}

	public global::System.Collections.Generic.IEnumerator<Item> GetEnumerator()
	{
		return (global::System.Collections.Generic.IEnumerator<Item>)items.GetEnumerator();
	}

	global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public bool ContentEquals(ItemCollection d)
	{
		// Each top-level comparison starts with a fresh empty set.
		return ContentEquals(d, (new UniqueSet<BlendSegment>()));
	}

	/// <summary>
	/// Unequal counts return false at once; otherwise items are matched by position, and the same
	/// set e goes to every element comparison.
	/// </summary>
	internal bool ContentEquals(ItemCollection d, UniqueSet<BlendSegment> e)
	{
		if (items.Count != d.GetCount())
		{
			return false;
		}
		for (int x = 0; x < items.Count; x++)
		{
			if (!items[x].citp(d[x], e))
			{
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode()
	{
		int d = 0;
		foreach (Item x in items)
		{
			// Multiplication binds before XOR: hashes 1 then 2 give (0*397^1)*397^2 = 399, and an
			// empty collection gives 0.
			d = d * 397 ^ x.GetHashCode();
		}
		return d;
	}

	[global::System.Runtime.CompilerServices.IndexerName("ItemAt")]
	[global::System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal Item this[int d] => items[d];

	internal int GetCount()
	{
		return items.Count;
	}

	internal void Clear()
	{
		items.Clear();
	}
}
