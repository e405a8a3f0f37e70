/// <summary>
/// A start and end pair that is fixed after construction because both setters are private. Nothing
/// checks that start is not greater than end.
/// </summary>
internal sealed class Range2
{
    private int start;
    private int end;

    public Range2(int start, int end)
    {
        this.SetStart(start);
        this.SetEnd(end);
    }

    public int GetStart()
    {
        return this.start;
    }

    private void SetStart(int value)
    {
        this.start = value;
    }

    public int GetEnd()
    {
        return this.end;
    }

    private void SetEnd(int value)
    {
        this.end = value;
    }
}
