/*
 * Keeps a list of layout items with a settings value and a mode. The list is ordered by dshm when
 * the collection is built. The methods answer counts, the distinct dshd keys and whether all items
 * pass dshl.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ItemCollection3
{
	public ItemCollection3(IEnumerable<ILayoutItem> items, OpaqueGroup mode = default(OpaqueGroup))
	{
		if (items == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077001106));
		}
		// OrderBy is stable, so items with equal dshm keep their input order; later AddItem calls
		// append without sorting again.
		this.items = Enumerable.ToList<ILayoutItem>(Enumerable.OrderBy<ILayoutItem, int>(items, (ILayoutItem x) => x.dshm()));
		this.SetMode(mode);
	}

	public List<ILayoutItem> Items()
	{
		// Returns the live list, so changes made by callers change this collection.
		return this.items;
	}

	public CellEdge Settings()
	{
		return this.settings;
	}

	public void SetSettings(CellEdge value)
	{
		this.settings = value;
	}

	public OpaqueGroup GetMode()
	{
		return this.mode;
	}

	public void SetMode(OpaqueGroup value)
	{
		this.mode = value;
	}

	public IEnumerable<int> GetDistinctSortedKeys()
	{
		List<ILayoutItem> list = this.Items();
		IEnumerable<int> result;
		if (list == null)
		{
			result = null;
		}
		else
		{
			// Duplicate dshd values collapse to one and the rest come back in ascending order.
			result = Enumerable.OrderBy<int, int>(Enumerable.Distinct<int>(Enumerable.Select<ILayoutItem, int>(list, (ILayoutItem x) => x.dshd())), (int x) => x);
		}
		return result ?? Enumerable.Empty<int>();
	}

	public bool AllSatisfy()
	{
		// An empty list yields true, because All holds when there is nothing to test.
		return this.Items() == null || Enumerable.All<ILayoutItem>(this.Items(), (ILayoutItem property) => property.dshl());
	}

	public int Count()
	{
		return this.Items().Count;
	}

	public int CountMatching(Func<ILayoutItem, bool> predicate)
	{
		return Enumerable.Count<ILayoutItem>(this.Items(), predicate);
	}

	public void AddItem(ILayoutItem item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077001061));
		}
		this.Items().Add(item);
	}

	private readonly List<ILayoutItem> items;

	private CellEdge settings;

	private OpaqueGroup mode;
}
