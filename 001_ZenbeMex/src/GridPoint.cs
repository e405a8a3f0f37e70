/// <summary>
/// Pairs an int Row and Column in one value type that is copied on assignment.
/// </summary>
internal struct GridPoint
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Row;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Column;
}
