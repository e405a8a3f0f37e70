/// <summary>
/// Exposes an IMapperSource as an index and range view. Nearly every member passes its call
/// straight to the source. Some members first look up a level from the entry found through
/// GetFirstIndex and pass that level along. The capacity field is read once from the config layout
/// at construction, while per-position capacities are read again from owner.Layout on each call.
/// currentIndex is the shared cursor that GetCurrentStart, GetCurrentEnd, GetCurrentSpan and
/// GetCurrentLength hand to the source; it stays 0 until SetCurrentIndex changes it. Subclasses
/// supply HasValue, GetStartOf and GetValue.
/// </summary>
internal abstract class DataView : BaseView, IIndexed, IRangeProvider
{
    protected internal ConfigSource owner;
    protected internal IMapperSource index;
    /// <summary>
    /// Cursor read by the GetCurrent* members; within this class only SetCurrentIndex writes it,
    /// and it rejects negative values.
    /// </summary>
    protected internal int currentIndex;
    /// <summary>
    /// Layout capacity is captured once in the constructor, so later changes to the layout are not
    /// reflected in this field.
    /// </summary>
    protected internal int capacity;

    protected internal DataView(IMapperSource source, ConfigSource config)
    {
        index = source;
        owner = config;
        capacity = config.Layout.GetCapacity();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual void SetCurrentIndex(int value)
    {
        // Negative values are rejected before the cursor moves, so a failed call leaves
        // currentIndex unchanged.
        if (value < 0)
        {
            throw new System.ArgumentException(StringTable.GetString(1247519563));
        }
        currentIndex = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetMinValue()
    {
        int i;
        int minLevel;
        int level;
        int first = GetFirstIndex();
        // 10000 is the starting minimum: with a count of zero no entry is read, and 10000 reaches
        // index.GetMinValue unchanged, as it does when every level is 10000 or more.
        minLevel = 10000;
        {
            int count = index.GetCount();
            for (i = 0; i < count; i++)
            {
                // Entries are looked up relative to the first index; for example, levels 3, 1 and
                // 2 leave minLevel at 1.
                level = index.GetEntry(first, i).Level;
                if (level < minLevel)
                {
                    minLevel = level;
                }
            }
        }
        return index.GetMinValue(minLevel);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetMaxValue()
    {
        int i;
        int minLevel;
        int level;
        int first = GetFirstIndex();
        minLevel = 10000;
        {
            int count = index.GetCount();
            for (i = 0; i < count; i++)
            {
                // This is the same lowest-level scan as in GetMinValue, so the smallest level
                // found is what gets passed to index.GetMaxValue.
                level = index.GetEntry(first, i).Level;
                if (level < minLevel)
                {
                    minLevel = level;
                }
            }
        }
        return index.GetMaxValue(minLevel);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetMinIndex()
    {
        return index.GetMinIndex();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetMaxIndex()
    {
        return index.GetMaxIndex();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetCurrentStart()
    {
        return index.GetStart(currentIndex);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetCurrentEnd()
    {
        return index.GetEnd(currentIndex);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetCount()
    {
        return index.GetCount();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetFirstIndex()
    {
        return index.GetFirstIndex();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetCurrentSpan()
    {
        return index.GetSpanAt(currentIndex);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetCurrentLength()
    {
        return index.GetLength(currentIndex);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetLastIndex()
    {
        return index.GetLastIndex();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetTotalCount()
    {
        return index.GetTotalCount();
    }

    public virtual int GetMinValueAt(int position)
    {
        return index.GetMinValueAt(position);
    }

    public virtual int GetMaxValueAt(int position)
    {
        return index.GetMaxValueAt(position);
    }

    public virtual int GetMinInRange(int first, int position)
    {
        // The level of the entry at position is looked up first and then passed together with both
        // range arguments.
        int level = index.GetEntry(first, position).Level;
        return index.GetMinInRange(first, position, level);
    }

    public virtual int GetMaxInRange(int first, int position)
    {
        int level = index.GetEntry(first, position).Level;
        return index.GetMaxInRange(first, position, level);
    }

    public virtual int GetMinIndexAt(int position)
    {
        // Capacity is queried per position from the owner's layout on every call, unlike the
        // capacity field fixed in the constructor.
        int size = owner.Layout.GetCapacity(position);
        return index.GetMinIndexAt(position, size);
    }

    public virtual int GetMaxIndexAt(int position)
    {
        int size = owner.Layout.GetCapacity(position);
        return index.GetMaxIndexAt(position, size);
    }

    public virtual void SetValueAt(int position, int value)
    {
        index.SetValueAt(position, value);
    }

    public virtual void ClearAll()
    {
        index.ClearAll();
    }

    public virtual CellGrid GetMinRange(CellGrid grid)
    {
        return index.GetMinRange(grid);
    }

    public virtual int GetStartAt(int position)
    {
        // The entry is found through GetFirstIndex, which is virtual, so an override of it changes
        // which level GetStartAt and GetEndAt use.
        int first = GetFirstIndex();
        int level = index.GetEntry(first, position).Level;
        return index.GetStartAt(position, level);
    }

    public virtual int GetEndAt(int position)
    {
        int first = GetFirstIndex();
        int level = index.GetEntry(first, position).Level;
        return index.GetEndAt(position, level);
    }

    public virtual CellGrid GetMaxRange(CellGrid grid)
    {
        return index.GetMaxRange(grid);
    }

    public virtual int GetSpan()
    {
        return index.GetSpan();
    }

    public virtual PartitionNode GetEntry(int first, int position)
    {
        return index.GetEntry(first, position);
    }

    public abstract bool HasValue(int first, int second);
    public abstract int GetStartOf(int position);
    public abstract int GetValue(int position);
}
