/*
 * Holds an ordered, growable list of PropertyMap cells, read back through an indexer that casts
 * each one to CellProperties, and exposes them for counting, enumeration and hashing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CellCollection2 : IFlagged, IEnumerable<PropertyMap>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<PropertyMap> cells = new List<PropertyMap>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellProperties this[int index]
	{
		get
		{
			// The cast throws InvalidCastException when the stored item is a PropertyMap that is
			// not CellProperties; a null entry comes back as null.
			return (CellProperties)cells[index];
		}
		set
		{
			cells[index] = value;
		}
	}

	public bool IsFixedSize()
	{
		return false;
	}

	internal void Add(PropertyMap cell)
	{
		cells.Add(cell);
	}

	internal void InsertAt(int index, PropertyMap cell)
	{
		cells.Insert(index, cell);
	}

	public override int GetHashCode()
	{
		// The hash depends on order: items with hashes a then b give (a*397)^b, and null entries
		// are skipped without changing it.
		int hash = 0;
		foreach (PropertyMap item in cells)
		{
			if (item != null)
			{
				hash = (hash * 397) ^ item.GetHashCode();
			}
		}
		return hash;
	}

	internal int Count()
	{
		return cells.Count;
	}

	public IEnumerator<PropertyMap> GetEnumerator()
	{
		return cells.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
