/// <summary>
/// Holds a start index and an end index, kept in fields named length and width, both 0 until set,
/// and reports itself as record type 3.
/// </summary>
internal sealed class RangeRecord : RecordBase
{
    private int length;
    private int width;

    public int GetStartIndex()
    {
        return this.length;
    }

    public void SetStartIndex(int value)
    {
        this.length = value;
    }

    public int GetEndIndex()
    {
        return this.width;
    }

    public void SetEndIndex(int value)
    {
        this.width = value;
    }

    public override byte RecordType
    {
        get { return 3; }
    }
}
