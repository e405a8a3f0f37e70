/// <summary>
/// Immutable start and end pair set once in the constructor, with no check that start is at most
/// end. Subclasses must supply CreateHandle.
/// </summary>
internal abstract class IndexRange2
{
    private readonly int start;

    private readonly int end;

    protected IndexRange2(int x, int y)
    {
        this.start = x;
        this.end = y;
    }

    public abstract StepTokenKind CreateHandle();

    public int GetStart()
    {
        return start;
    }

    public int GetEnd()
    {
        return end;
    }
}
