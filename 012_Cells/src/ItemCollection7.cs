/*
 * Holds the DataPoint2 items of one ChartSeries3 in insertion order, creating them from plain
 * values against the shared ChartContext. Each added item is linked to this collection as it is
 * added, and callers can read items by index, get a copy ordered by scale, or release every item.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ItemCollection7 : CollectionBase, IItemCollection
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private ChartSeries3 series;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private ChartContext context;

	internal ItemCollection7(ChartContext context, ChartSeries3 series)
	{
		this.context = context;
		this.series = series;
	}

	public ChartSeries3 GetBookModel()
	{
		return series;
	}

	[SpecialName]
	public IPageModel Book()
	{
		return series;
	}

	[IndexerName("cdfb")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public RenderStateBase this[int index]
	{
		get
		{
			// Indexes below 0 or at Count and beyond yield null instead of throwing; GetItem
			// follows the same rule.
			if (index < 0 || index > Count - 1)
			{
				return null;
			}
			return (DataPoint2)InnerList[index];
		}
	}

	public DataPoint2 GetItem(int index)
	{
		if (index < 0 || index > Count - 1)
		{
			return null;
		}
		return (DataPoint2)InnerList[index];
	}

	public ChartContext GetSheetModel()
	{
		return context;
	}

	/// <summary>
	/// Links the item with bxox(this), then calls bxox() on it, and returns its position, which is
	/// the last slot.
	/// </summary>
	private int AddItem(DataPoint2 item)
	{
		InnerList.Add(item);
		item.bxox(this);
		item.bxox();
		return InnerList.Count - 1;
	}

	public RenderStateBase AddValue(double value)
	{
		DataPoint2 item = new DataPoint2(context, value);
		AddItem(item);
		return item;
	}

	internal IList GetList()
	{
		return InnerList;
	}

	/// <summary>
	/// Builds a new list by insertion sort on GetScale, ascending; an item goes before the first
	/// strictly larger one, so equal scales keep their order: scales 3, 1, 3 give 1, 3, 3 with the
	/// first 3 first.
	/// </summary>
	internal ArrayList GetSortedItems()
	{
		ArrayList sorted = new ArrayList();
		for (int i = 0; i < InnerList.Count; i++)
		{
			DataPoint2 item = GetItem(i);
			if (i == 0)
			{
				sorted.Add(item);
				continue;
			}
			bool inserted = false;
			for (int j = 0; j < sorted.Count; j++)
			{
				if (((DataPoint2)sorted[j]).GetScale() > item.GetScale())
				{
					sorted.Insert(j, item);
					inserted = true;
					break;
				}
			}
			if (!inserted)
			{
				sorted.Add(item);
			}
		}
		return sorted;
	}

	/// <summary>
	/// Calls bxpg on every item but leaves them in the list.
	/// </summary>
	internal void ReleaseItems()
	{
		foreach (DataPoint2 item in InnerList)
		{
			item.bxpg();
		}
	}
}
