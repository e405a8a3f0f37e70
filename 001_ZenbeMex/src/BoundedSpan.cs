/// <summary>
/// Pairs a BorderEdge with an enabled flag on top of BorderEventArgs. The flag has no field of its
/// own: SetEnabled stores it with the base SetBorderFlag under the current boundary edge, and
/// IsEnabled reads that edge's flag back.
/// </summary>
internal sealed class BoundedSpan : BorderEventArgs
{
    public BoundedSpan()
    {
    }

    public BoundedSpan(int startPos, int length, BorderEdge ci, bool start)
        : base(startPos, length)
    {
        // This must be assigned before SetEnabled runs, because SetEnabled stores the flag under
        // the edge that GetBoundary() returns.
        mBoundary = ci;
        SetEnabled(start);
    }

    /// <summary>
    /// Shallow copy constructor.
    /// </summary>
    public BoundedSpan(BoundedSpan sentinel)
        : this(sentinel.GetWidth(), sentinel.GetSpacing(), sentinel.GetBoundary(), sentinel.IsEnabled())
    {
    }

    public BorderEdge GetBoundary()
    {
        return mBoundary;
    }

    /// <summary>
    /// Changing the edge does not move the stored flag, so afterwards IsEnabled reads whatever flag
    /// the base holds for the new edge.
    /// </summary>
    internal void SetBoundary(BorderEdge value)
    {
        mBoundary = value;
    }

    public bool IsEnabled()
    {
        // Any stored state other than BorderState.True reads as false.
        return GetBorderFlag(GetBoundary()) == BorderState.True;
    }

    internal void SetEnabled(bool value)
    {
        SetBorderFlag(GetBoundary(), value ? BorderState.True : BorderState.False);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BorderEdge mBoundary;
}
