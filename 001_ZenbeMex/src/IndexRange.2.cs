/// <summary>
/// Holds a start and an end position. GetLength returns end minus start, so (3, 7) gives 4, and an
/// end before the start gives a negative length.
/// </summary>
internal struct IndexRange
{
    public IndexRange(int start, int end)
    {
        this.start = 0;
        this.end = 0;
        SetStart(start);
        SetEnd(end);
    }

    public int GetStart() { return start; }

    public void SetStart(int value) { start = value; }

    public int GetEnd() { return end; }

    public void SetEnd(int value) { end = value; }

    public int GetLength()
    {
        return GetEnd() - GetStart();
    }

    private int start;
    private int end;
}
