/*
 * Keeps a chart's layout runs in insertion order and produces drawing orders from them. BuildOrder
 * and OrderRuns split the runs into four lists, by category or value flag and by primary or
 * secondary series. Some lists are reversed depending on axis reversal, on whether a series draws
 * rotated (bar or horizontal) and on the caller's flags. The lists are then joined with category
 * lists before value lists. Category lists are reversed per stretch of consecutive runs that share
 * a chart type, so stretches of mixed types keep their relative order.
 */
using System.Diagnostics;

using System.Runtime.CompilerServices;

internal sealed class RunCollection : System.Collections.CollectionBase, IList2
{
	/// <summary>
	/// Supplies the workbook for new runs, and the axes and series list used for ordering.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private ChartContext context;

	internal RunCollection(ChartContext context)
	{
		this.context = context;
	}

	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public LayoutItem this[int index]
	{
		get
		{
			return (LayoutItem)InnerList[index];
		}
	}

	/// <summary>
	/// The new run is bound to the context and its workbook, appended at the end and returned typed
	/// as Cell5.
	/// </summary>
	public Cell5 AddRun(int index)
	{
		LayoutItem item = new LayoutItem(context, context.GetWorkbook(), index);
		InnerList.Add(item);
		return item;
	}

	/// <summary>
	/// Returns the new run's position, which is the last index.
	/// </summary>
	public int Append(LayoutItem item)
	{
		InnerList.Add(item);
		return InnerList.Count - 1;
	}

	/// <summary>
	/// CountFlagged and CountUnflagged together always add up to the number of runs.
	/// </summary>
	internal int CountFlagged()
	{
		int count = 0;
		foreach (object item in InnerList)
		{
			if (((LayoutItem)item).IsFlagged())
			{
				count++;
			}
		}
		return count;
	}

	internal int CountUnflagged()
	{
		int count = 0;
		foreach (object item in InnerList)
		{
			if (!((LayoutItem)item).IsFlagged())
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// True if any run's series is a bar or horizontal series; an empty list gives false.
	/// </summary>
	private bool HasRotatedRuns(System.Collections.ArrayList runs)
	{
		for (int i = 0; i < runs.Count; i++)
		{
			LayoutItem item = (LayoutItem)runs[i];
			if (item.GetSeries().IsBar() || item.GetSeries().IsHorizontal())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs are grouped while each shares the chart type of the group's first series. For types A,
	/// A, B, A with rotatedOnly false, the result is A2, A1, B, A3. An empty input is returned as
	/// the same list object; otherwise a new list is built and the input is left unchanged.
	/// </summary>
	private System.Collections.ArrayList ReverseGroups(System.Collections.ArrayList runs, bool rotatedOnly)
	{
		System.Collections.ArrayList groups = new System.Collections.ArrayList();
		int i,
			groupIndex;
		ChartSeries3 current = null;
		System.Collections.ArrayList group,
			first;
		if (runs.Count > 0)
		{
			current = ((LayoutItem)runs[0]).GetSeries();
			first = new System.Collections.ArrayList();
			first.Add(runs[0]);
			groups.Add(first);
		}
		else
		{
			return runs;
		}
		LayoutItem item;
		System.Collections.ArrayList next;
		for (i = 1; i < runs.Count; i++)
		{
			item = (LayoutItem)runs[i];
			if (item.GetSeries().GetChartType() == current.GetChartType())
			{
				((System.Collections.ArrayList)groups[groups.Count - 1]).Add(runs[i]);
			}
			else
			{
				current = item.GetSeries();
				next = new System.Collections.ArrayList();
				next.Add(runs[i]);
				groups.Add(next);
			}
		}
		System.Collections.ArrayList result = new System.Collections.ArrayList();
		for (groupIndex = 0; groupIndex < groups.Count; groupIndex++)
		{
			group = (System.Collections.ArrayList)groups[groupIndex];
			bool rotated = HasRotatedRuns(group);
			// When rotatedOnly is false, every group is reversed. When it is true, only groups
			// holding a bar or horizontal run are reversed.
			if (!rotatedOnly | rotated)
			{
				group.Reverse();
			}
			result.AddRange(group);
		}
		return result;
	}

	/// <summary>
	/// Primary lists go before secondary ones unless the context's first series is secondary, in
	/// which case each pair is swapped. With primaryOrdered set, primary lists are reversed
	/// whenever no primary category run is rotated and the category axis is not reversed, whatever
	/// reverse says. Otherwise they are reversed only when a run is rotated and reverse is set, and
	/// then only the rotated chart-type groups. The secondary side follows the same rules with its
	/// own axis and flag.
	/// </summary>
	internal System.Collections.ArrayList BuildOrder(bool reverse, bool primaryOrdered, bool secondaryOrdered)
	{
		System.Collections.ArrayList result;
		System.Collections.ArrayList primaryCategory = SelectByFlag(ElementFlag.Category, false);
		System.Collections.ArrayList secondaryCategory = SelectByFlag(ElementFlag.Category, true);
		System.Collections.ArrayList primaryValue = SelectByFlag(ElementFlag.Value, false);
		System.Collections.ArrayList secondaryValue = SelectByFlag(ElementFlag.Value, true);
		bool primaryFirst;
		System.Collections.ArrayList seriesList;
		bool primaryRotated,
			secondaryRotated;
		bool primaryReversed = context.GetCategoryAxis().IsReversed();
		bool secondaryReversed = context.GetSecondaryCategoryAxis().IsReversed();
		primaryFirst = true;
		seriesList = context.GetSeries().ToList();
		if (seriesList.Count > 0)
		{
			if (((ChartSeries3)seriesList[0]).IsSecondary())
			{
				primaryFirst = false;
			}
		}
		primaryRotated = HasRotatedRuns(primaryCategory);
		secondaryRotated = HasRotatedRuns(secondaryCategory);
		if (primaryOrdered)
		{
			if (!primaryRotated && !primaryReversed)
			{
				primaryCategory = ReverseGroups(primaryCategory, false);
				// Value runs are reversed as one list, not per chart-type group.
				primaryValue.Reverse();
			}
		}
		else if (primaryRotated & reverse)
		{
			primaryCategory = ReverseGroups(primaryCategory, true);
			primaryValue.Reverse();
		}
		if (secondaryOrdered)
		{
			if (!secondaryRotated && !secondaryReversed)
			{
				secondaryCategory = ReverseGroups(secondaryCategory, false);
				secondaryValue.Reverse();
			}
		}
		else if (secondaryRotated & reverse)
		{
			secondaryCategory = ReverseGroups(secondaryCategory, true);
			secondaryValue.Reverse();
		}
		result = new System.Collections.ArrayList();
		if (primaryFirst)
		{
			result.AddRange(primaryCategory);
			result.AddRange(secondaryCategory);
			result.AddRange(primaryValue);
			result.AddRange(secondaryValue);
		}
		else
		{
			result.AddRange(secondaryCategory);
			result.AddRange(primaryCategory);
			result.AddRange(secondaryValue);
			result.AddRange(primaryValue);
		}
		return result;
	}

	/// <summary>
	/// Expects item to sit at index + 1, where it is removed and then reinserted. At index 0 it
	/// goes to the front with no comparison. Otherwise the scan walks back from index: an equal
	/// neighbour puts item just after it, and a smaller one puts item at that neighbour's position.
	/// If every neighbour compares greater, the list is left as it was.
	/// </summary>
	private void Reposition(LayoutItem item, System.Collections.ArrayList items, int index)
	{
		if (index == 0)
		{
			items.RemoveAt(index + 1);
			items.Insert(0, item);
			return;
		}
		for (int i = index; i >= 0; i--)
		{
			LayoutItem other = (LayoutItem)items[i];
			Comparer comparer = new Comparer();
			int order = comparer.Compare(other, item);
			if (order == 0)
			{
				items.RemoveAt(index + 1);
				items.Insert(i + 1, item);
				return;
			}
			if (order < 0)
			{
				items.RemoveAt(index + 1);
				items.Insert(i, item);
				return;
			}
		}
	}

	/// <summary>
	/// Collects runs with the flag, in collection order, from both the primary and the secondary
	/// series.
	/// </summary>
	private System.Collections.ArrayList SelectByFlag(ElementFlag flag)
	{
		System.Collections.ArrayList result = new System.Collections.ArrayList();
		for (int i = 0; i < Count; i++)
		{
			LayoutItem item = this[i];
			if (item.GetFlag() == flag)
			{
				result.Add(item);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the first run whose index equals the argument, or null if none does.
	/// </summary>
	internal LayoutItem FirstAfter(int index)
	{
		foreach (LayoutItem item in InnerList)
		{
			if (item.GetIndex() == index)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// The series argument is only a fallback. When a primary category run exists, its series
	/// decides rotation; otherwise the argument must be non-null. Primary lists always come before
	/// secondary ones, and all four lists are reversed together or not at all.
	/// </summary>
	internal System.Collections.ArrayList OrderRuns(bool reverse, bool ordered, ChartSeries3 series)
	{
		System.Collections.ArrayList primaryCategory = SelectByFlag(ElementFlag.Category, false);
		System.Collections.ArrayList secondaryCategory = SelectByFlag(ElementFlag.Category, true);
		System.Collections.ArrayList primaryValue = SelectByFlag(ElementFlag.Value, false);
		System.Collections.ArrayList secondaryValue = SelectByFlag(ElementFlag.Value, true);
		bool categoryReversed = context.GetCategoryAxis().IsReversed();
		bool valueReversed = context.GetValueAxis().IsReversed();
		if (primaryCategory.Count > 0)
		{
			series = ((LayoutItem)primaryCategory[0]).GetSeries();
		}
		bool rotated = series.IsBar() || series.IsHorizontal();
		// Ordered and unrotated: reverse when reverse is set and the category axis is not
		// reversed. Ordered and rotated: reverse when reverse is set and the value axis is
		// reversed. Unordered: reverse when reverse is set and the series is rotated.
		if (ordered)
		{
			if (!rotated)
			{
				if (!categoryReversed & reverse)
				{
					primaryCategory = ReverseEachGroup(primaryCategory);
					secondaryCategory = ReverseEachGroup(secondaryCategory);
					primaryValue.Reverse();
					secondaryValue.Reverse();
				}
			}
			else if (valueReversed & reverse)
			{
				primaryCategory = ReverseEachGroup(primaryCategory);
				secondaryCategory = ReverseEachGroup(secondaryCategory);
				primaryValue.Reverse();
				secondaryValue.Reverse();
			}
		}
		else if (rotated & reverse)
		{
			primaryCategory = ReverseEachGroup(primaryCategory);
			secondaryCategory = ReverseEachGroup(secondaryCategory);
			primaryValue.Reverse();
			secondaryValue.Reverse();
		}
		System.Collections.ArrayList result = new System.Collections.ArrayList();
		result.AddRange(primaryCategory);
		result.AddRange(secondaryCategory);
		result.AddRange(primaryValue);
		result.AddRange(secondaryValue);
		return result;
	}

	/// <summary>
	/// Uses the same chart-type grouping as ReverseGroups but reverses every group, so A, A, B
	/// gives A2, A1, B.
	/// </summary>
	private System.Collections.ArrayList ReverseEachGroup(System.Collections.ArrayList runs)
	{
		System.Collections.ArrayList groups = new System.Collections.ArrayList();
		int i,
			groupIndex;
		ChartSeries3 current = null;
		System.Collections.ArrayList first;
		if (runs.Count > 0)
		{
			current = ((LayoutItem)runs[0]).GetSeries();
			first = new System.Collections.ArrayList();
			first.Add(runs[0]);
			groups.Add(first);
		}
		else
		{
			return runs;
		}
		LayoutItem item;
		System.Collections.ArrayList next;
		for (i = 1; i < runs.Count; i++)
		{
			item = (LayoutItem)runs[i];
			if (item.GetSeries().GetChartType() == current.GetChartType())
			{
				((System.Collections.ArrayList)groups[groups.Count - 1]).Add(runs[i]);
			}
			else
			{
				current = item.GetSeries();
				next = new System.Collections.ArrayList();
				next.Add(runs[i]);
				groups.Add(next);
			}
		}
		System.Collections.ArrayList result = new System.Collections.ArrayList();
		for (groupIndex = 0; groupIndex < groups.Count; groupIndex++)
		{
			System.Collections.ArrayList group = (System.Collections.ArrayList)groups[groupIndex];
			group.Reverse();
			result.AddRange(group);
		}
		return result;
	}

	private System.Collections.ArrayList SelectByFlag(ElementFlag flag, bool secondary)
	{
		System.Collections.ArrayList result = new System.Collections.ArrayList();
		for (int i = 0; i < Count; i++)
		{
			LayoutItem item = this[i];
			if (item.GetFlag() == flag)
			{
				// A run matches when its series' IsSecondary value equals the secondary argument.
				if (item.GetSeries().IsSecondary() == secondary)
				{
					result.Add(item);
				}
			}
		}
		return result;
	}

	public void InsertAt(int index, LayoutItem item)
	{
		InnerList.Insert(index, item);
	}

	/// <summary>
	/// True as soon as any run is value-flagged, or is category-flagged with a stacked series. An
	/// empty collection gives false.
	/// </summary>
	internal bool HasMixedEdge()
	{
		if (InnerList == null)
		{
			return false;
		}
		foreach (LayoutItem item in InnerList)
		{
			if (item.GetFlag() == ElementFlag.Value)
			{
				return true;
			}
			if (item.GetFlag() == ElementFlag.Category && item.GetSeries().IsStacked())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each run is disposed but left in the list.
	/// </summary>
	internal void DisposeRuns()
	{
		foreach (object item in InnerList)
		{
			((LayoutItem)item).Dispose();
		}
	}
}
