/// <summary>
/// Holds a target cell and two cached evaluation results for one formula position. ResolveValue
/// picks what PrimaryCache stores from the context's result flags and the shape of its range.
/// ApplyContext later rebases both caches against a new context and runs them. CopyFrom shares the
/// caches with the copy and clears their flag, while Release, and a rebase that yields a new
/// object, set it. Only Target is deep-copied. The index and depth hooks default to getters that
/// return -1 and setters that store nothing.
/// </summary>
internal class CacheEntry
{
    internal Cell2 Target;

    internal DescriptorBase PrimaryCache;

    internal ComponentBase SecondaryCache;

    internal virtual void Reset()
    {
        Target = null;
        PrimaryCache = null;
        SecondaryCache = null;
    }

    internal virtual int GetIndex()
    {
        return -1;
    }

    internal virtual void SetIndex(int index)
    {
    }

    internal virtual int GetDepth()
    {
        return -1;
    }

    internal virtual void SetDepth(int depth)
    {
    }

    internal virtual void Attach(Cell2 target, int row, int column)
    {
        Target = target;
    }

    internal virtual void Detach()
    {
        Target = null;
    }

    /// <summary>
    /// Row, column and flag are not used here; the target is cleared before the caches are applied.
    /// </summary>
    internal void ApplyWithoutTarget(EvalContext context, int row, int column, bool flag)
    {
        Target = null;
        ApplyContext(context);
    }

    internal void ApplyContext(EvalContext context)
    {
        if (PrimaryCache != null)
        {
            DescriptorBase rebased = PrimaryCache.Rebase(context);
            // Rebase may hand back the same object, and only a distinct result gets its flag set
            // and replaces PrimaryCache. PrimaryCache must be a ComponentBase at this point, or
            // the cast throws.
            if (!ReferenceEquals(PrimaryCache, rebased))
            {
                ((ComponentBase)rebased).SetFlag(true);
                PrimaryCache = rebased;
            }
            ((ComponentBase)PrimaryCache).Handle(context);
        }
        if (SecondaryCache != null)
        {
            SecondaryCache.Handle(context);
        }
    }

    internal virtual CacheEntry Clone()
    {
        CacheEntry copy = new CacheEntry();
        copy.CopyFrom(this);
        return copy;
    }

    /// <summary>
    /// A null field on other leaves the matching field of this entry as it was rather than clearing
    /// it.
    /// </summary>
    internal virtual void CopyFrom(CacheEntry other)
    {
        if (other.Target != null)
        {
            Target = other.Target.Copy(true);
        }
        if (other.PrimaryCache != null)
        {
            PrimaryCache = other.PrimaryCache;
            ((ComponentBase)PrimaryCache).SetFlag(false);
        }
        if (other.SecondaryCache != null)
        {
            SecondaryCache = other.SecondaryCache;
            SecondaryCache.SetFlag(false);
        }
    }

    internal virtual void Release()
    {
        if (PrimaryCache != null)
        {
            ((ComponentBase)PrimaryCache).SetFlag(true);
        }
        if (SecondaryCache != null)
        {
            SecondaryCache.SetFlag(true);
        }
    }

    internal ICursor ResolveValue(ICursor value, EvalContext context)
    {
        switch (context.ResultFlags)
        {
            case CellFlags3.Full:
                if (value.IsMerged())
                {
                    value = ArrayViewFactory.CreateView(value, context);
                }
                PrimaryCache = value;
                return value;
            // Example: under ByRow, a 3-row, 4-column range gets a NodeCache filled through Set,
            // and a 3-row, 1-column range stores the value itself. A 1-row range falls through to
            // NullDescriptor, and the value is returned without being wrapped.
            case CellFlags3.ByRow:
                if (context.RangeMode.GetRowCount() > 1)
                {
                    if (value.IsMerged())
                    {
                        value = ArrayViewFactory.CreateView(value, context);
                    }
                    if (context.RangeMode.GetColumnCount() > 1)
                    {
                        if (PrimaryCache == null)
                        {
                            PrimaryCache = new NodeCache(context, false);
                        }
                        PrimaryCache.Set(context, value);
                    }
                    else
                    {
                        PrimaryCache = value;
                    }
                    return value;
                }
                break;
            case CellFlags3.ByColumn:
                if (context.RangeMode.GetColumnCount() > 1)
                {
                    if (value.IsMerged())
                    {
                        value = ArrayViewFactory.CreateView(value, context);
                    }
                    if (context.RangeMode.GetRowCount() > 1)
                    {
                        if (PrimaryCache == null)
                        {
                            PrimaryCache = new NodeCache(context, true);
                        }
                        PrimaryCache.Set(context, value);
                    }
                    else
                    {
                        PrimaryCache = value;
                    }
                    return value;
                }
                break;
        }
        // This point is reached for any other flag, and for ranges that are one row wide under
        // ByRow or one column wide under ByColumn.
        PrimaryCache = NullDescriptor.Instance;
        return value;
    }
}
