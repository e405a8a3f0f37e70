/// <summary>
/// Element holding start and end indexes plus x and y offsets. When a CountSource is passed to the
/// constructor for an end, that end's index is read live from its dput. The value stored by the
/// matching setter is then ignored; with a null source, the set value is returned.
/// </summary>
internal sealed class IndexSpan : Element5
{
    private readonly CountSource endSource;

    private int endIndex;

    private readonly CountSource startSource;

    private int startIndex;

    private short xOffset;

    private short yOffset;

    public IndexSpan(CountSource a, CountSource b)
    {
        startSource = a;
        endSource = b;
    }

    public int GetStartIndex()
    {
        if (startSource != null)
        {
            return startSource.dput();
        }
        return startIndex;
    }

    public void SetStartIndex(int a)
    {
        startIndex = a;
    }

    public int GetEndIndex()
    {
        if (endSource != null)
        {
            return endSource.dput();
        }
        return endIndex;
    }

    public void SetEndIndex(int a)
    {
        endIndex = a;
    }

    public short GetXOffset()
    {
        return xOffset;
    }

    public void SetXOffset(short a)
    {
        xOffset = a;
    }

    public short GetYOffset()
    {
        return yOffset;
    }

    public void SetYOffset(short a)
    {
        yOffset = a;
    }
}
