/// <summary>
/// Holds a title and a start and end address, all set once by the constructor and read back through
/// getter methods. Size is 16 when End exceeds uint.MaxValue and 8 otherwise. Lower subtracts that
/// size from End, and Upper adds it to Start. For example, with Start 100 and End 5000000000, Size
/// is 16, Lower is 4999999984 and Upper is 116.
/// </summary>
internal sealed class ChunkInfo2
{
    private string title;
    private long start;
    private long end;

    public ChunkInfo2(string title, long addresStart, long addresEnd)
    {
        SetTitle(title);
        SetEnd(addresEnd);
        SetStart(addresStart);
    }

    public string Title()
    {
        return this.title;
    }

    private void SetTitle(string value)
    {
        this.title = value;
    }

    public long Start()
    {
        return this.start;
    }

    private void SetStart(long value)
    {
        this.start = value;
    }

    public long End()
    {
        return this.end;
    }

    private void SetEnd(long value)
    {
        this.end = value;
    }

    public long Lower()
    {
        return End() - Size();
    }

    public long Upper()
    {
        return Start() + Size();
    }

    public int Size()
    {
        return End() > uint.MaxValue ? 16 : 8;
    }
}
