/// <summary>
/// Holds a level (100 after construction), two bnj masks and a names array. Both flag tests take
/// effect only while the secondary mask is non-zero.
/// </summary>
[LabelAttribute2("Used in C# with debug class for logging.")]
[LabelAttribute12("Used in C# with debug class for logging.")]
internal sealed class FilterState
{
    private int level;

    private bnj primaryMask;

    private bnj secondaryMask;

    private string[] names;

    public FilterState()
    {
        SetLevel(100);
    }

    /// <summary>
    /// With a zero secondary mask this returns false whatever the primary mask holds; otherwise
    /// every bit of level must be set in the primary mask.
    /// </summary>
    public bool ContainsFlags(bnj level)
    {
        if (GetSecondaryMask() != 0)
        {
            return (GetPrimaryMask() & level) == level;
        }
        return false;
    }

    /// <summary>
    /// A zero secondary mask allows everything. Otherwise, with a mask of 6, level 2 passes and
    /// level 3 fails because its 1 bit is not in the mask.
    /// </summary>
    public bool AllowsFlags(bnj level)
    {
        if (GetSecondaryMask() != 0)
        {
            return (GetSecondaryMask() & level) == level;
        }
        return true;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public bnj GetPrimaryMask()
    {
        return primaryMask;
    }

    public void SetPrimaryMask(bnj value)
    {
        primaryMask = value;
    }

    public bnj GetSecondaryMask()
    {
        return secondaryMask;
    }

    public void SetSecondaryMask(bnj value)
    {
        secondaryMask = value;
    }

    public string[] GetNames()
    {
        return names;
    }

    public void SetNames(string[] value)
    {
        names = value;
    }
}
