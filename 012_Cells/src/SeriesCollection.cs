/*
 * Holds an ordered list of chart series and answers queries over it: lookups and counts by axis
 * group and chart type, sorted and position-ordered listings, flattened point lists and the
 * overall value range. Series enter through Find, which builds and appends a new series, or
 * through AddSeries; every query reads the list in insertion order or sorts a copy, so the stored
 * order never changes. The other fields are side state that this class only creates or stores and
 * hands back through its getters and setters.
 */
using System;
using System.Collections;
using System.Diagnostics;


/// <summary>
/// Collection of chart series.
/// </summary>
internal sealed class SeriesCollection : CollectionBase, IPageCollection
{
	[Tracked]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	ChartArea	chartArea;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	NodeCollection2	firstNodes;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	NodeCollection2	lastNodes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	ArrayList	primaryItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	ArrayList	secondaryItems;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal  bool	isDirty = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool	isBusy = false;

	/// <summary>
	/// Stays null until SetPrimaryGroups is called; callers must not assume an array exists.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private  ArrayList[]	primaryGroups;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private  ArrayList[]	secondaryGroups;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ElementContext4 indexContext;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	ArrayList	extraItems = new ArrayList();

	internal SeriesCollection(ChartArea a)
	{
		chartArea = a;

		// Both node lists start with a null argument and are only returned by GetFirst and
		// GetLast.
		firstNodes = new NodeCollection2(null);
		lastNodes = new NodeCollection2(null);
		primaryItems = new ArrayList();
		secondaryItems = new ArrayList();
	}

	public IItemList GetFirst()
	{ return firstNodes; }
	public IItemList GetLast()
	{ return lastNodes; }

	internal ArrayList GetPrimaryItems()
	{
		return primaryItems;
	}
	internal void SetPrimaryItems(ArrayList value)
	{
		primaryItems = value;
	}
	internal ArrayList GetSecondaryItems()
	{
		return secondaryItems;
	}
	internal void SetSecondaryItems(ArrayList value)
	{
		secondaryItems = value;
	}

	internal ArrayList[] GetPrimaryGroups()
	{
		return primaryGroups;
	}
	internal void SetPrimaryGroups(ArrayList[] value)
	{
		primaryGroups = value;
	}

	internal ArrayList GetExtraItems()
	{ return extraItems; }

	internal ArrayList[] GetSecondaryGroups()
	{
		return secondaryGroups;
	}
	internal void SetSecondaryGroups(ArrayList[] value)
	{
		secondaryGroups = value;
	}


	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IPageModel this [ int index]
	{
		get { return (IPageModel) InnerList[index]; }			
	}

	internal Series GetSeries(int index)
	{
		return (Series) InnerList[index];
	}    

	public IPageModel Find(ChartType2 g)
	{
		// The new series receives the current Count, which is its own index once appended: with 3
		// series already present it gets weight, height and width 3 and lands at index 3.
		Series r = new Series(chartArea, this, g);
		r.SetWeight(this.Count);
		r.SetHeight(this.Count);
		r.SetWidth(this.Count);

		this.InnerList.Add(r);
		
		return r;
	}

	internal void AddSeries(Series row)
	{
		this.InnerList.Add(row);
	}

	/// <summary>
	/// Returns 0 for an empty collection; otherwise the largest layout count among the series, read
	/// through the IPageModel indexer.
	/// </summary>
	internal int GetMaxLayoutCount()
	{
		int max = 0;

		for (int i = 0; i<this.Count; i++)
			max = Math.Max(max, this[i].GetLayout().Count);

		return max;
	}

	internal void GetValueRange(out double minV, out double maxV)
	{
		// Both bounds start at zero, so the range always includes 0: values 5 and 12 give 0..12,
		// values -3 and -1 give -3..0, and an empty collection gives 0..0.
		minV = 0;
		maxV =0;
		
		for (int i = 0; i<this.Count; i++)
		{
			Series r = GetSeries(i);
			DataPointCollection hyVals =r.GetDataPoints();

			for (int j=0; j<hyVals.Count; j++)
			{
				double d = hyVals[j].GetValue();
				if (d< minV)
					minV = d;

				if (d > maxV)
					maxV = d;
			}
		}
	}

	/// <summary>
	/// Returns the first series of the given axis group.
	/// </summary>
	/// <param name="group">axis group</param>
	/// <returns>the series, or null</returns>
	internal Series FindByAxisGroup(AxisGroup group)
	{
		Series row = null;
		foreach (Series tempRow in this)
		{
			// Series without an axis group are skipped before their group is read.
			if (tempRow.HasAxisGroup())
			{
				if (tempRow.GetAxisGroup() == group)
				{
					row = tempRow;
					break;
				}
			}
		}
		return row;
	}

	internal int CountByAxisGroup(AxisGroup group)
	{
		int c=0;
		foreach (Series tempRow in this)
		{
			if (tempRow.HasAxisGroup())
			{
				if (group == tempRow.GetAxisGroup())
					c++;
			}
		}
		return c;
	}


	/// <summary>
	/// Returns the first series of the given axis group and chart type.
	/// </summary>
	/// <param name="group">axis group</param>
	/// <param name="slideType">chart type</param>
	/// <returns>the series, or null</returns>
	internal Series FindByAxisGroup(AxisGroup group, ChartType2 slideType)
	{
		Series row = null;
		foreach (Series tempRow in this)
		{
			// This overload filters on GetKey and reads the axis group without a HasAxisGroup
			// check, unlike the one-argument overload above.
			if (tempRow.GetKey() == slideType)
			{
				if (group == tempRow.GetAxisGroup())
				{
					row = tempRow;
					break;
				}
			}			
		}
		return row;
	}

	/// <summary>
	/// Returns the first series of the given chart type.
	/// </summary>
	/// <param name="slideType">chart type</param>
	/// <returns>the series, or null</returns>
	internal Series FindByType(ChartType2 slideType)
	{
		Series row = null;
		foreach (Series tempRow in this)
		{
			// Matches on GetChartType rather than GetKey; returns the first match in insertion
			// order, or null.
			if (tempRow.GetChartType() == slideType)
			{
				row = tempRow;
				break;
			}
		}
		return row;
	}

	internal int CountByAxisGroup(AxisGroup group, ChartType2 slideType)
	{
		int c=0;
		foreach (Series tempRow in this)
		{
			if (tempRow.GetKey() == slideType)
			{
				if (group == tempRow.GetAxisGroup()) c++;
			}
		}
		return c;
	}

	internal bool ContainsNpGroup()
	{
		foreach (Series r in this)
		{ 
			// Returns on the first series whose axis group is NP.
			if (r.GetAxisGroup() == AxisGroup.NP) return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a System.Collections.IList object with the series, in the order they were added.
	/// </summary>
	/// <returns>System.Collections.IList</returns>
	internal IList GetItems()
	{
		// Returns the live inner list, so changes made by the caller change this collection.
		return this.InnerList;
	}

	/// <summary>
	/// Returns a copy of the series list, sorted by the element comparer.
	/// </summary>
	/// <returns>System.Collections.ArrayList</returns>
	internal ArrayList GetSortedList()
	{
		// Copies before sorting so that the inner list keeps its insertion order.
		ArrayList orderedList = new ArrayList();
		orderedList.AddRange(this.InnerList);
		ElementComparer comparer = new ElementComparer();
		orderedList.Sort(comparer);
		return orderedList;
	}

	/// <summary>
	/// Returns the sorted series list, ordered by position.
	/// </summary>
	/// <returns>System.Collections.ArrayList</returns>
	internal ArrayList GetOrderedList()
	{

		ArrayList orderedList = this.GetSortedList();
		return OrderByPosition(orderedList);
	}

	/// <summary>
	/// Insertion sort on GetOrder that keeps the ElementComparer order among equal values because
	/// only a strictly smaller order moves an item earlier. Orders [2,1,2',0] go [2] -&gt; [1,2]
	/// -&gt; [1,2,2'] -&gt; [0,1,2,2'].
	/// </summary>
	private ArrayList OrderByPosition(ArrayList originalList)
	{
		ArrayList orderedList = new ArrayList();
		if (originalList.Count > 0)
		{
			orderedList.Add(originalList[0]);
		}
		for (int i = 1; i < originalList.Count; i++)
		{
			Series model = (Series)originalList[i];
			bool iFlag = false;

			for (int j = 0; j < orderedList.Count; j++)
			{
				Series searchModel = (Series)orderedList[j];
				if (model.GetOrder() < searchModel.GetOrder())
				{
					orderedList.Insert(j, model);
					iFlag = true;
					break;
				}
			}
			if (!iFlag)
			{
				orderedList.Add(model);
			}
		}

		return orderedList;

	}

	/// <summary>
	/// Returns a System.Collections.IList object that contains all series of the specified axis group matching any of the given types.
	/// </summary>
	/// <param name="group"></param>
	/// <param name="docdir"></param>
	/// <returns></returns>
	internal IList GetSeriesList(AxisGroup group, ChartType2[] docdir)
	{
		ArrayList list = new ArrayList();
		ArrayList orderedList = this.GetSortedList();
		foreach (Series row in orderedList)
		{
			// Series whose type matches none of the given types are skipped before the group is
			// compared; results keep the ElementComparer order.
			if (row.MatchesAny(docdir) == false) continue;
			if (row.GetAxisGroup() == group)
			{
				list.Add(row);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns a System.Collections.IList object that contains all series of the specified axis group matching the given type.		
	/// </summary>
	/// <param name="group"></param>
	/// <param name="docdir"></param>
	/// <returns></returns>
	internal IList GetSeriesList(AxisGroup group, ChartType2 docdir)
	{						
		ArrayList list = new ArrayList();
		ArrayList orderedList = this.GetSortedList();
		foreach (Series row in orderedList)
		{
			if (row.Matches(docdir) == false) continue;
			if (row.GetAxisGroup() == group) 
			{
				list.Add(row);
			}
		}
		return list;
	}

	internal Series GetSeriesAt(int index, AxisGroup group, ChartType2[] docdir)
	{
		IList list = this.GetSeriesList(group, docdir);
		// Returns null when the index is past the end of the filtered list; a negative index makes
		// the ArrayList indexer throw.
		if (list.Count > index) return (Series) list[index];
		return null;
	}

	internal Series GetSeriesAt(int index, AxisGroup group, ChartType2 docdir)
	{
		IList list = this.GetSeriesList(group, docdir);
		if (list.Count > index) return (Series) list[index];
		return null;
	}

	internal int IndexOfSeries(Series row, AxisGroup group, ChartType2[] slideType)
	{
		ArrayList slidecollection = new ArrayList();
		foreach (Series model in this)
		{
			// Collects series whose key equals any of the given types and whose group matches; the
			// break stops a series from being added twice when a type is listed twice.
			for (int i=0; i< slideType.Length; i++)
			{   
				if (model.GetKey() == slideType[i] && model.GetAxisGroup() == group)
				{
					slidecollection.Add(model);
					break;
				}
			}
		}

		if (slidecollection.Count > 0)
		{
			ElementComparer comparer = new ElementComparer();
			// The position is taken after sorting with ElementComparer, so it agrees with the
			// indexes of GetSeriesList when key and match test agree. Returns -1 when the series
			// is not among the filtered ones.
			slidecollection.Sort(comparer);
			for (int j=0; j<slidecollection.Count; j++)
			{
				Series rowItem = (Series) slidecollection[j];
				if (row.Equals(rowItem))
				{
					return j;
				}
			}
		}

		return -1;
	}

	internal int IndexOfSeries(Series row, AxisGroup group, ChartType2 slideType)
	{
		ArrayList slidecollection = new ArrayList();
		foreach (Series model in this)
		{
			// The same filtering and sorting as the array overload, for a single chart type.
			if (model.GetKey() == slideType && model.GetAxisGroup() == group)
			{
				slidecollection.Add(model);
			}
		}
		
		if (slidecollection.Count > 0)
		{
			ElementComparer comparer = new ElementComparer();
			slidecollection.Sort(comparer);
			for (int j=0; j<slidecollection.Count; j++)
			{
				Series rowItem = (Series) slidecollection[j];
				if (row.Equals(rowItem))
				{
					return j;
				}
			}
		}

		return -1;
	}

	internal ArrayList  GetAllPoints()
	{
		ArrayList normaltext = new ArrayList();

		// Flattens the points of every series in insertion order, not in sorted order.
		for (int m=0; m<this.InnerList.Count; m++)
		{
			Series tmpmodel = this.GetSeries(m);
			for (int k=0; k<tmpmodel.GetPoints().Count; k++)
			{
				normaltext.Add(tmpmodel.GetPoints()[k]);
			}
		}

		return normaltext;
	}
	

	/// <summary>
	/// Returns the points of all series that are not visible.
	/// </summary>
	/// <returns></returns>
	internal ArrayList  GetInvisiblePoints()
	{
		ArrayList normaltext = new ArrayList();

		for (int m=0; m<this.InnerList.Count; m++)
		{
			Series tmpmodel = this.GetSeries(m);
			// Only series that report themselves not visible contribute points here;
			// GetVisiblePoints below is the complement.
			if (!tmpmodel.IsVisible())
			{
				for (int k=0; k<tmpmodel.GetPoints().Count; k++)
					normaltext.Add(tmpmodel.GetPoints()[k]);
			}
		}

		return normaltext;
	}

	/// <summary>
	/// Returns the points of all visible series.
	/// </summary>
	/// <returns></returns>
	internal ArrayList  GetVisiblePoints()
	{
		ArrayList normaltext = new ArrayList();

		for (int m=0; m<this.InnerList.Count; m++)
		{
			Series tmpmodel = this.GetSeries(m);
			if (tmpmodel.IsVisible())
			{
				for (int k=0; k<tmpmodel.GetPoints().Count; k++)
					normaltext.Add(tmpmodel.GetPoints()[k]);
			}
		}

		return normaltext;
	}

	internal bool  HasPoints()
	{			
		// Builds the whole flattened point list only to test whether it is empty.
		return this.GetAllPoints().Count != 0;
	}

	internal bool  HasModifiedSeries()
	{
		if (this.InnerList == null) return false;
		foreach (Series r in this)
		{ 
			// Stops at the first modified series.
			if (r.IsModified())
			{
				return true;
			}
		}
		return false;
	}


	internal int  GetMaxIndex()
	{
		// The result is at least the series count, raised to any width + 1 and, for series keyed
		// as Row, to any font size + 1. With 2 series of widths 0 and 4 the result is max(2, 1, 5)
		// = 5.
		int max = InnerList.Count;

		foreach (Series model in this.InnerList)
		{
			if (model.GetWidth()+1 > max)
				max = model.GetWidth()+1;

			if (model.GetKey() == ChartType2.Row)
				if ((model.GetFontSize()+1) > max)
					max = model.GetFontSize()+1;
		}
		return max;
	}

	internal void ResetAll()
	{
		// Calls Refresh on each series in insertion order.
		foreach (Series row  in this.InnerList)
		{
			row.Refresh();
		}
	}

	public ElementContext4 GetIndex()
	{
		return indexContext;
	}

	public void SetIndex(ElementContext4 value)
	{
		indexContext = value;
	}

}
