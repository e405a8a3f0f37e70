/// <summary>
/// Holds a start, an end and a BracketKind fixed at construction and read back through Start, End
/// and Target; start and end are not compared.
/// </summary>
internal sealed class ValueRange
{
    private readonly int start;

    private readonly int end;

    private readonly BracketKind target;

    public ValueRange(int start, int end, BracketKind target)
    {
        this.start = start;
        this.end = end;
        this.target = target;
    }

    public int Start()
    {
        return start;
    }

    public int End()
    {
        return end;
    }

    public BracketKind Target()
    {
        return this.target;
    }
}
