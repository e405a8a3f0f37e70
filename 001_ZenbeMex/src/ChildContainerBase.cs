/*
 * Resolves a slot index to a stored child record, with index -1 selecting a separate default
 * record.
 */
using System;
using System.Collections.Generic;

internal abstract class ChildContainerBase : IMatcher2
{
    protected CacheRecord DefaultChild;
    public abstract bool Matches(CacheRecord p0, CellBox p1);
    public abstract bool Matches(CacheRecord p0);
    protected readonly List<CacheRecord> Children = new List<CacheRecord>();

    protected ChildContainerBase()
    {
    }

    public virtual CacheRecord Matches(SlotIndex d)
    {
        if (d == (SlotIndex)(-1))
        {
            return DefaultChild;
        }
        // Any other index outside 0 to Children.Count - 1 returns null; for example, 3 with two
        // children, or -2.
        if ((int)d >= 0 && (int)d < Children.Count)
        {
            return Children[(int)d];
        }

        return null;
    }
}
