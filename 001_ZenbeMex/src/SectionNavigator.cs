/// <summary>
/// Adapts an IIndexed table and a FormatSet2 context to three interfaces, forwarding most members
/// straight to the table. The context supplies a count captured at construction and a per-row
/// column for Resize(row) and Clip(row). The index field, set through RemoveAt, selects the entry
/// that Scale, Rotate, Reset and Flush pass on. Several members first take the row returned by Fill
/// and read the equy of its cells. Subclasses supply IsValidPair, Scale(int) and GetIndexOf.
/// </summary>
internal abstract class SectionNavigator : IBorderCollection3, IRangeChecker, ICounterSet
{
    protected internal FormatSet2 context;
    protected internal IIndexed table;
    protected internal int index;
    protected internal int count;

    protected internal SectionNavigator(IIndexed table, FormatSet2 context)
    {
        this.table = table;
        this.context = context;
        // The count is captured once from the context's bbqu() at construction.
        count = context.afus.bbqu();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual void RemoveAt(int value)
    {
        if (value < 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076538530));
        }

        index = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Measure()
    {
        int column, minimum, value;
        int row = Fill();
        minimum = 10000;
        {
            int columnCount = table.aprv();
            for (column = 0; column < columnCount; column++)
            {
                value = table.GetValue(row, column).equy;
                if (value < minimum)
                {
                    minimum = value;
                }
            }
        }

        return table.apsd(minimum);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Offset()
    {
        int column, minimum, value;
        int row = Fill();
        minimum = 10000;
        {
            int columnCount = table.aprv();
            for (column = 0; column < columnCount; column++)
            {
                value = table.GetValue(row, column).equy;
                if (value < minimum)
                {
                    minimum = value;
                }
            }
        }

        return table.apse(minimum);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Resize()
    {
        return table.apsd();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Clip()
    {
        return table.apse();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Scale()
    {
        return table.aprv(index);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Rotate()
    {
        return table.aprw(index);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Skew()
    {
        return table.aprv();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Fill()
    {
        return table.aprw();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Reset()
    {
        return table.apsf(index);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Flush()
    {
        return table.zsm(index);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Stroke()
    {
        return table.zsl();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Warp()
    {
        return table.zsk();
    }

    public virtual int Measure(int position)
    {
        return table.zsl(position);
    }

    public virtual int Offset(int position)
    {
        return table.zsk(position);
    }

    /// <summary>
    /// Looks the cell up first so apsd receives its equy together with the row and column.
    /// Offset(row, column) does the same for apse.
    /// </summary>
    public virtual int Measure(int row, int column)
    {
        int value = table.GetValue(row, column).equy;
        return table.apsd(row, column, value);
    }

    public virtual int Offset(int row, int column)
    {
        int value = table.GetValue(row, column).equy;
        return table.apse(row, column, value);
    }

    /// <summary>
    /// The column comes from the context's bbqu for that row, not from the caller. Clip(row) does
    /// the same before calling apse.
    /// </summary>
    public virtual int Resize(int row)
    {
        int column = context.afus.bbqu(row);
        return table.apsd(row, column);
    }

    public virtual int Clip(int row)
    {
        int column = context.afus.bbqu(row);
        return table.apse(row, column);
    }

    public virtual void Resize(int row, int column)
    {
        table.Prepare(row, column);
    }

    public virtual void Commit()
    {
        table.Apply();
    }

    public virtual GridPoint2 Measure(GridPoint2 point)
    {
        return table.apsd(point);
    }

    /// <summary>
    /// Reads equy from the given column of the Fill row and passes the column and value to aprv.
    /// Skew(column) does the same with aprw.
    /// </summary>
    public virtual int Rotate(int column)
    {
        int row = Fill();
        int value = table.GetValue(row, column).equy;
        return table.aprv(column, value);
    }

    public virtual int Skew(int column)
    {
        int row = Fill();
        int value = table.GetValue(row, column).equy;
        return table.aprw(column, value);
    }

    public virtual GridPoint2 Offset(GridPoint2 point)
    {
        return table.apse(point);
    }

    public virtual int Release()
    {
        return table.apsf();
    }

    /// <summary>
    /// Left to subclasses, together with Scale(int) and GetIndexOf(int). Nothing in this class
    /// calls them.
    /// </summary>
    public abstract bool IsValidPair(int p0, int p1);

    public virtual RangeInfo GetCell(int row, int column)
    {
        return table.GetValue(row, column);
    }

    public abstract int Scale(int p0);

    public abstract int GetIndexOf(int p0);
}
