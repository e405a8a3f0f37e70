/// <summary>
/// Mutable holder for five related values, a double ratio plus integer index, offset, length and
/// limit, all set by the constructor through the setters. Each getter returns what its setter last
/// stored; nothing checks ranges, signs or how the values relate to each other.
/// </summary>
[Label]
internal sealed class ThresholdSettings
{
    private double ratio;
    private int index;
    private int offset;
    private int length;
    private int limit;

    public ThresholdSettings(double ratio, int index, int offset, int length, int limit)
    {
        this.SetRatio(ratio);
        this.SetIndex(index);
        this.SetOffset(offset);
        this.SetLength(length);
        this.SetLimit(limit);
    }

    public double GetRatio()
    {
        return this.ratio;
    }

    public void SetRatio(double value)
    {
        this.ratio = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(int value)
    {
        this.offset = value;
    }

    public int GetLength()
    {
        return this.length;
    }

    public void SetLength(int value)
    {
        this.length = value;
    }

    public int GetLimit()
    {
        return this.limit;
    }

    public void SetLimit(int value)
    {
        this.limit = value;
    }
}
