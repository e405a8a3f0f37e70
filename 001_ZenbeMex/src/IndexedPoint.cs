/// <summary>
/// An immutable pairing of an integer index with a point; both fields are public but hidden from
/// the debugger's variable views.
/// </summary>
internal readonly struct IndexedPoint {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly int index;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly System.Drawing.PointF location;
    public IndexedPoint(int index, System.Drawing.PointF location) {
        this.index = index;
        this.location = location;
    }
}
