/// <summary>
/// A mutable struct that pairs an ArgumentContext with a LayoutToken through get and set methods.
/// Its fields are hidden from the debugger, and a copy of the struct does not see later Set calls
/// on the original.
/// </summary>
internal struct ValuePair2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ArgumentContext left;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LayoutToken right;

    public ArgumentContext GetLeft()
    {
        return left;
    }

    public void SetLeft(ArgumentContext value)
    {
        left = value;
    }

    public LayoutToken GetRight()
    {
        return right;
    }

    public void SetRight(LayoutToken value)
    {
        right = value;
    }
}
