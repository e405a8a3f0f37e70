internal sealed partial class ValuePair
{
    private int first;
    private int second;
    private ValueKind kind;
    
    /// <summary>
    /// Stores the two integers and the kind exactly as passed, with no checks on range or kind.
    /// </summary>
    public ValuePair(int a, int b, ValueKind c)
    {
        this.first = a;
        this.second = b;
        this.kind = c;
    }

    public int GetFirstValue() => this.first;

    public int GetSecondValue() => this.second;

    public ValueKind GetKind() => this.kind;
}
