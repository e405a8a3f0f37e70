/// <summary>
/// A plain mutable record with a count, a data format item and a 32-bit stamp. Each field has one
/// getter and one setter, and nothing is validated.
/// </summary>
internal sealed class SlotRecord
{
    private int count;
    private DataFormat item;
    private uint stamp;

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public DataFormat GetItem()
    {
        return this.item;
    }

    public void SetItem(DataFormat value)
    {
        this.item = value;
    }

    public uint GetStamp()
    {
        return this.stamp;
    }

    public void SetStamp(uint value)
    {
        this.stamp = value;
    }
}
