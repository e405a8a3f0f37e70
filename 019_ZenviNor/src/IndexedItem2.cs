/// <summary>
/// Carries an integer index on top of an IndexRange2 built from n1 and n2, always reports the
/// EntityInstance token kind, and prints the index inside a quoted assignment.
/// </summary>
internal sealed class IndexedItem2 : IndexRange2
{
    private readonly int index;

    public IndexedItem2(int index, int n1, int n2)
        : base(n1, n2)
    {
        this.index = index;
    }

    public override StepTokenKind CreateHandle()
    {
        return StepTokenKind.EntityInstance;
    }

    public int Index()
    {
        return this.index;
    }

    public override string ToString()
    {
        const string mask = @"meshEdgeIndex = ""{0}""";
        return string.Format(mask, this.Index());
    }
}
