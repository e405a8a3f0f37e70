/// <summary>
/// Holds an integer level and a marked flag, both read-only after construction. The parameterless
/// and one-argument constructors default the level to 0 and the flag to false. IsSameAs compares by
/// value: null gives false, while the same reference, or an equal level and flag, gives true. Clone
/// makes a shallow MemberwiseClone copy. ToString formats the level together with an extra lookup
/// string that is included only when marked.
/// </summary>
internal sealed class BorderLine2
{
    private readonly bool marked;

    private readonly int level;

    internal BorderLine2()
        : this(0, withShapes: false)
    {
    }

    internal BorderLine2(int layoutId)
        : this(layoutId, withShapes: false)
    {
    }

    internal BorderLine2(int layoutId, bool withShapes)
    {
        level = layoutId;
        marked = withShapes;
    }

    public bool IsSameAs(BorderLine2 other)
    {
        if (other == null)
        {
            return false;
        }
        if (this == other)
        {
            return true;
        }
        if (level == other.level)
        {
            return marked == other.marked;
        }
        return false;
    }

    internal BorderLine2 Clone()
    {
        return (BorderLine2)MemberwiseClone();
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool IsMarked()
    {
        return marked;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal int GetLevel()
    {
        return level;
    }

    public override string ToString()
    {
        object format = StringTable2.Lookup(-2076897589);
        object obj = ((IsMarked() ? StringTable2.Lookup(-2076961153) : string.Empty));
        int num = GetLevel();
        return string.Format((string)format, obj, num);
    }
}
