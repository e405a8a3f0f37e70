/// <summary>
/// Plain mutable holder for two ints and a long. The primary pair of accessors uses iStart, the
/// secondary pair uses bufferSize, and the position pair uses dataOffset.
/// </summary>
[Label]
internal sealed class IndexedPosition
{
    private int iStart;
    private int bufferSize;
    private long dataOffset;

    public int GetPrimaryIndex()
    {
        return iStart;
    }

    public void SetPrimaryIndex(int a)
    {
        iStart = a;
    }

    public int GetSecondaryIndex()
    {
        return bufferSize;
    }

    public void SetSecondaryIndex(int a)
    {
        bufferSize = a;
    }

    public long GetPosition()
    {
        return dataOffset;
    }

    public void SetPosition(long a)
    {
        dataOffset = a;
    }
}
