/// <summary>
/// Plain holder for six unsigned values, a count and three arrays, each exposed through a get/set
/// pair with no checks; every field reads 0 or null until it is set.
/// </summary>
internal sealed class ImageHeaderInfo2
{
    private uint firstValue;
    private uint secondValue;
    private uint thirdValue;
    private uint fourthValue;
    /// <summary>
    /// Array setters keep the reference passed in and getters return it, so later writes to an
    /// array are seen through this object.
    /// </summary>
    private StreamOffsets[] firstItems;
    /// <summary>
    /// count is stored on its own and is not compared with the length of any array.
    /// </summary>
    private int count;
    private FrameHeader[] items;
    private uint fifthValue;
    private uint sixthValue;
    private EntryType[] entries;

    public ImageHeaderInfo2()
    {
    }

    public uint GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(uint value)
    {
        firstValue = value;
    }

    public uint GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(uint value)
    {
        secondValue = value;
    }

    public uint GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(uint value)
    {
        thirdValue = value;
    }

    public uint GetFourthValue()
    {
        return fourthValue;
    }

    public void SetFourthValue(uint value)
    {
        fourthValue = value;
    }

    public StreamOffsets[] GetFirstItems()
    {
        return this.firstItems;
    }

    public void SetFirstItems(StreamOffsets[] value)
    {
        this.firstItems = value;
    }

    public int GetCount()
    {
        return count;
    }

    /// <summary>
    /// Any value is accepted, including negatives.
    /// </summary>
    public void SetCount(int value)
    {
        count = value;
    }

    public FrameHeader[] GetItems()
    {
        return this.items;
    }

    public void SetItems(FrameHeader[] value)
    {
        this.items = value;
    }

    public uint GetFifthValue()
    {
        return fifthValue;
    }

    public void SetFifthValue(uint value)
    {
        fifthValue = value;
    }

    public uint GetSixthValue()
    {
        return sixthValue;
    }

    public void SetSixthValue(uint value)
    {
        sixthValue = value;
    }

    public EntryType[] GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(EntryType[] value)
    {
        this.entries = value;
    }
}
