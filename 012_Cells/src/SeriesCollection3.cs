/*
 * Ordered list of `ChartSeries3` kept in `CollectionBase`'s `InnerList` and tied to one
 * `ChartContext`. Row groups, column groups and an element context are stored alongside for
 * callers. Series enter through `Find` (which creates one), `AddCell` or `InsertCell`; the last
 * two attach the series to this collection and to the chart. Queries filter series by `AxisGroup`
 * (`bwyy`) and by `ChartType2` (`GetKey` or `bwyz`). Several queries work on a copy sorted by
 * `SeriesComparer`, so the positions they use are positions in that sorted order, not in
 * `InnerList`.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class SeriesCollection3 : CollectionBase, IPageCollection
{
    /// <summary>
    /// The chart that `AddCell` and `InsertCell` hand to each added series and that `Find` passes
    /// to each new series.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private ChartContext chart;

    /// <summary>
    /// Created empty in the constructor and returned by `GetFirst`, while `last` is returned by
    /// `GetLast`.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RecordCollection3 first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RecordCollection3 last;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList primaryRows, secondaryRows;

    public ArrayList PrimaryRows(){return primaryRows; }
    public void SetPrimaryRows(ArrayList value){primaryRows = value;}
    public ArrayList SecondaryRows(){return secondaryRows; }
    public void SetSecondaryRows(ArrayList value){secondaryRows = value;}

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool Locked, Frozen;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList[] rowGroups;
    public ArrayList[] RowGroups(){return rowGroups; }
    public void SetRowGroups(ArrayList[] value){rowGroups = value;}

    /// <summary>
    /// A list separate from `InnerList`; the series themselves are stored in `InnerList`, not here.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList items = new ArrayList();

    public ArrayList Items()
    {
        return this.items;
    }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList[] columnGroups;
    public ArrayList[] ColumnGroups()
    {
        return this.columnGroups;
    }

    public void SetColumnGroups(ArrayList[] value){columnGroups = value;}

    public IItemList GetFirst()
    {
        return this.first;
    }

    public IItemList GetLast()
    {
        return this.last;
    }

    internal SeriesCollection3(ChartContext chart)
    {
        this.chart = chart;
        // Creates `first`, `last` and both row lists. `rowGroups`, `columnGroups` and `context`
        // stay null until their setters are called.
        first = new RecordCollection3(null);
        last = new RecordCollection3(null);
        primaryRows = new ArrayList();
        secondaryRows = new ArrayList();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IPageModel this[int index]
    {
        get
        {
            return (IPageModel)this.InnerList[index];
        }
    }

    internal ChartSeries3 CellAt(int index)
    {
        return (ChartSeries3)this.InnerList[index];
    }

    public IPageModel Find(ChartType2 index)
    {
        // Despite its name, this creates a new series of the given type and appends it. Weight,
        // height and width are set to `Count` before the add, which is the index the series gets:
        // with 3 series present, the new one gets 3 and lands at index 3.
        ChartSeries3 series = new ChartSeries3(this.chart, this,index);
        series.SetWeight(this.Count);
        series.SetHeight(this.Count);
        series.SetWidth(this.Count);

        this.InnerList.Add(series);

        return series;
    }

    internal int AddCell(ChartSeries3 series)
    {
        // The series is attached to this collection only when `bwzb` returns null. It is then
        // always given the chart.
        if(series.bwzb() == null)
            series.bwyb(this);
        series.bwyb(this.chart);
        this.InnerList.Add(series);
        // Returns the index of the series just appended.
        return this.InnerList.Count-1;
    }

    public void InsertCell(int index, ChartSeries3 series)
    {
        if(series.bwzb() == null)
            series.bwyb(this);
        series.bwyb(this.chart);
        // Inserting shifts every later series up by one index, and no index is returned.
        InnerList.Insert(index, series);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ElementContext4 context;

    public ElementContext4 GetIndex()
    {
        return this.context;
    }

    public void SetIndex(ElementContext4 value)
    {
        this.context = value;
    }

    /// <summary>
    /// Return the chart series index of chart.  
    /// </summary>
    /// <returns></returns>
    internal int MaxCellCount()
    {
        // Collects each series' layout count, sorts the list and takes the last entry, which is
        // the maximum. With no series, the index -1 throws.
        ArrayList countList = new ArrayList();
        for(int i = 0; i < this.Count; i++)
        {
            countList.Add(this[i].GetLayout().Count);
        }
        countList.Sort();
        return (int)countList[countList.Count-1];
    }

    internal void GetValueRange(out double min, out double max)
    {
        // Both bounds start at 0, so the range always includes 0. Point values 3 through 7 give
        // min 0 and max 7, and no points give 0 and 0.
        min = 0;
        max = 0;
        for(int i = 0; i < this.Count; i++)
        {
            ItemCollection7 pointCol2 = this.CellAt(i).bwyn();
            for(int j = 0; j < pointCol2.Count; j++)
            {
                double current = pointCol2[j].bnrv();
                if(current < min)
                    min = current;
                if(current > max)
                    max = current;
            }				
        }
    }

    /// <summary>
    /// Returns the first Series whose type is matched by the paramenter.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    internal ChartSeries3 FirstCellOfType(AxisGroup type)
    {
        foreach(ChartSeries3 ser in this)
        {
            // Only series for which `bwzg` is true are considered. The first match in `InnerList`
            // order is returned.
            if(ser.bwzg())
            {
                if(ser.bwyy() == type)
                {
                    return ser;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Caluclates the number of Series whose type is mached by the parameter.
    /// </summary>
    /// <param name="type">The type of Series to count.</param>
    /// <returns>The number of Series that have the specified  <br />the type.</returns>
    internal int CountCellsOfType(AxisGroup type)
    {
        ChartSeries3 series;
        int cnt = 0;
        foreach(ChartSeries3 ser in this)
        {
            // Uses the same `bwzg` filter as `FirstCellOfType`.
            if(ser.bwzg())
            {
                series = ser;
                if(type == series.bwyy())
                    cnt ++;
            }
        }
        return cnt;
    }

    internal ChartSeries3 FindCell(AxisGroup type, ChartType2 axisType)
    {
        ChartSeries3 series;
        foreach(ChartSeries3 ser in this)
        {
            // Matches the type on `GetKey` with no `bwzg` filter, while `FirstCellAt` below
            // matches on `bwyz` instead.
            if(ser.GetKey() != axisType)
                continue;
            series = ser;
            if(type == series.bwyy())
            {
                return series;
            }
        }
        return null;
    }

    internal ChartSeries3 FirstCellAt(ChartType2 axisType)
    {
        foreach(ChartSeries3 ser in this)
        {
            if(ser.bwyz() != axisType)
                continue;
            ChartSeries3 series = ser;
            return series;
        }
        return null;
    }

    /// <summary>
    /// Return the match count of chart serie
    /// </summary>
    /// <param name="type"></param>
    /// <param name="axisType"></param>
    /// <returns></returns>
    internal int CountCells(AxisGroup type, ChartType2 axisType)
    {
        int cnt = 0;
        ChartSeries3 series;
        foreach(ChartSeries3 ser in this)
        {
            // Uses the same filter as `FindCell`, but counts every match instead of returning the
            // first.
            if(ser.GetKey() != axisType)
                continue;
            series = ser;
            if(type == series.bwyy())
                cnt ++;
        }
        return cnt;
    }

    internal bool ContainsKindTwo()
    {
        foreach(ChartSeries3 ss in this)
        {
            // Checks for `Area` on every series, without the `bwzg` filter.
            if(ss.bwyy() == AxisGroup.Area)
                return true;
        }
        return false;
    }

    internal ArrayList ListItems()
    {
        // Returns the live inner list, so changes to it change the collection.
        return InnerList;
    }

    internal ArrayList SortedCopy()
    {
        ArrayList result = new ArrayList();
        // Copies the references into a new list, so sorting never reorders `InnerList`.
        result.AddRange(this.InnerList);
        result.Sort(new SeriesComparer());
        return result;
    }

    internal ArrayList SortedFiltered()
    {
        ArrayList list = this.SortedCopy();
        return Arrange(list);
    }

    /// <summary>
    /// Insertion pass over the sorted list: each later series goes before the first placed series
    /// that has the same `IsVisible` and a larger `bwzt`, otherwise it is appended. Example with
    /// A(visible, 2), B(hidden, 1), C(visible, 1): start [A]; B is appended giving [A, B]; C goes
    /// before A giving [C, A, B].
    /// </summary>
    private ArrayList Arrange(ArrayList seriesList)
    {
        ArrayList result = new ArrayList();
        if (seriesList.Count > 0)
            result.Add(seriesList[0]);
        for (int i = 1; i < seriesList.Count; i++)
        {
            ChartSeries3 series = (ChartSeries3)seriesList[i];
            bool inserted = false;
            for (int j = 0; j < result.Count; j++)
            {
                ChartSeries3 sr = (ChartSeries3)result[j];
                if ((series.IsVisible() == sr.IsVisible()) && series.bwzt() < sr.bwzt())
                {
                    result.Insert(j, series);
                    inserted = true;
                    break;
                }
            }
            if (!inserted)
                result.Add(series);
        }
        return result;
    }

    internal IList FindCells(AxisGroup type, ChartType2[] axisLocs)
    {
        ChartSeries3 series;

        ArrayList series2 = this.SortedCopy();
        ArrayList arrayList = new ArrayList();
        foreach (ChartSeries3 ss in series2)
        {
            series = ss;
            // Filters the sorted copy with `bwyb(axisLocs)`, so the result follows
            // `SeriesComparer` order.
            if (!series.bwyb(axisLocs))
                continue;
            if (series.bwyy() == type)
            {
                arrayList.Add(series);
            }
            
        }
        return arrayList;
    }

    internal IList FindCellsOfKind(AxisGroup type, ChartType2 axisLoc)
    {
        ChartSeries3 series;

        ArrayList series2 = this.SortedCopy();
        ArrayList arrayList = new ArrayList();
        foreach (ChartSeries3 ss in series2)
        {
            series = ss;
            // Same as `FindCells`, but filters with `bwyc` on a single axis location.
            if (!series.bwyc(axisLoc))
                continue;
            if (series.bwyy() == type)
            {
                arrayList.Add(series);
            }

        }
        return arrayList;
    }

    internal ChartSeries3 CellAtIndex(int seriesIndex, AxisGroup type, ChartType2[] axisLocs)
    {
        IList arrayList = this.FindCells(type, axisLocs);
        // `seriesIndex` counts positions in the filtered sorted list. An index at or beyond the
        // count returns null.
        if (arrayList.Count > seriesIndex)
        {
            return (ChartSeries3)arrayList[seriesIndex];
        }
        return null;
    }

    internal ChartSeries3 CellAtIndexOf(int seriesIndex, AxisGroup type, ChartType2 axisLoc)
    {
        IList arrayList = this.FindCellsOfKind(type, axisLoc);
        if (arrayList.Count > seriesIndex)
        {
            return (ChartSeries3)arrayList[seriesIndex];
        }
        return null;
    }

    internal int IndexOfCellIn(ChartSeries3 series, AxisGroup type, ChartType2[] axisLocs)
    {
        ChartSeries3 ser;

        // Gathers matching series in `InnerList` order and then sorts them. The result is the
        // series' position in that sorted list (matched with `Equals`), or -1 when it is absent.
        ArrayList arrayList3 = new ArrayList();
        foreach (ChartSeries3 ss in this)
        {
            ser = ss;
            if (ser.bwyy() != type)
                continue;
            for (int i = 0; i < axisLocs.Length; i++)
            {
                ChartType2 axisLoc = axisLocs[i];
                if (ser.GetKey() == axisLoc && ser.bwyy() == type)
                {
                    arrayList3.Add(ser);
                    break;
                }
            }
        }
        if (arrayList3.Count > 0)
        {
            SeriesComparer rbsc = new SeriesComparer();
            arrayList3.Sort(rbsc);
            for (int i = 0; i < arrayList3.Count; i++)
            {
                ChartSeries3 s = (ChartSeries3)arrayList3[i];
                if (series.Equals(s))
                    return i;
            }
        }
        return -1;
    }

    internal int IndexOfCellWith(ChartSeries3 series, AxisGroup type, ChartType2 axisLoc)
    {
        ChartSeries3 ser;

        // Same as `IndexOfCellIn`, but for a single axis location.
        ArrayList arrayList3 = new ArrayList();
        foreach (ChartSeries3 ss in this)
        {
            ser = ss;
            if (ser.bwyy() != type)
                continue;
            if (ser.GetKey() == axisLoc && ser.bwyy() == type)
            {
                arrayList3.Add(ser);
            }
        }
        if (arrayList3.Count > 0)
        {
            SeriesComparer rbsc = new SeriesComparer();
            arrayList3.Sort(rbsc);
            for (int i = 0; i < arrayList3.Count; i++)
            {
                ChartSeries3 s = (ChartSeries3)arrayList3[i];
                if (series.Equals(s))
                    return i;
            }
        }
        return -1;
    }

    internal ArrayList CollectChildren()
    {
        ArrayList result = new ArrayList();
        // Reads the series from the chart's `axnq()` collection rather than from this instance.
        // Each series' `bwyo().abkq()` results are concatenated in sorted order.
        ArrayList sortedList = this.chart.axnq().SortedCopy();
        for (int i = 0; i < sortedList.Count; i++)
        {
            ChartSeries3 series = (ChartSeries3)sortedList[i];
            result.AddRange(series.bwyo().abkq());
        }

        return result;
    }

    internal ArrayList NonGroupedItems()
    {
        ArrayList result = new ArrayList();
        for (int i = 0; i < this.InnerList.Count; i++)
        {
            ChartSeries3 series = (ChartSeries3)this.InnerList[i];
            // Collects the items of series whose `IsVisible` is false, in `InnerList` order.
            // `GroupedItems` below takes the complementary set.
            if (!series.IsVisible())
            {
                for (int j = 0; j < series.bwyo().Count; j++)
                {
                    result.Add(series.bwyo()[j]);
                }
            }
        }
        return result;
    }

    internal ArrayList GroupedItems()
    {
        ArrayList result = new ArrayList();
        for (int i = 0; i < this.InnerList.Count; i++)
        {
            ChartSeries3 series = (ChartSeries3)this.InnerList[i];
            if (series.IsVisible())
            {
                for (int j = 0; j < series.bwyo().Count; j++)
                {
                    result.Add(series.bwyo()[j]);
                }
            }
        }
        return result;
    }

    internal bool HasChildren()
    {
        // Builds the full child list only to test whether it is empty, so it reflects the chart's
        // `axnq()` collection.
        return this.CollectChildren().Count != 0;
    }

    internal bool AnyFlagged()
    {
        if(this.InnerList == null) return false;
        foreach (ChartSeries3 series in InnerList)
        {
            if (series.bwzf())
            {
                return true;
            }
        }
        return false;
    }

    internal void ClearAll()
    {
        // Calls `bwza` on each series but leaves them all in the list.
        foreach (ChartSeries3 series in InnerList)
        {
            series.bwza();
        }
    }
}
