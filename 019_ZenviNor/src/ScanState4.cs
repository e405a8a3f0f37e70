/// <summary>
/// Holds eight scan-state values (an offset, a count, an int array and five flags) behind getter
/// and setter methods with no checks. Setters store their argument as given, so SetValues keeps the
/// caller's array rather than a copy, and Count is not tied to that array's length. Until set, the
/// numbers read as zero, Values returns null and every flag is false.
/// </summary>
internal sealed class ScanState4
{
    private uint offset;

    private int count;

    private int[] values;

    private bool hasMarker;

    private bool isComplete;

    private bool isSigned;

    private bool isCompressed;

    private bool isReversed;

    public uint Offset()
    {
        
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public int Count()
    {
        
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public int[] Values()
    {
        
        return values;
    }

    public void SetValues(int[] value)
    {
        values = value;
    }

    public bool HasMarker()
    {
        
        return hasMarker;
    }

    public void SetHasMarker(bool value)
    {
        hasMarker = value;
    }

    public bool IsComplete()
    {
        
        return isComplete;
    }

    public void SetIsComplete(bool value)
    {
        isComplete = value;
    }

    public bool IsSigned()
    {
        
        return isSigned;
    }

    public void SetIsSigned(bool value)
    {
        isSigned = value;
    }

    public bool IsCompressed()
    {
        
        return isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        isCompressed = value;
    }

    public bool IsReversed()
    {
        
        return isReversed;
    }

    public void SetIsReversed(bool value)
    {
        isReversed = value;
    }
}
