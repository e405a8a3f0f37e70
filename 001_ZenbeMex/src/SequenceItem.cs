internal sealed partial class SequenceItem : System.IEquatable<SequenceItem>
{
    public SequenceItem(float[] positions, ArrayBase2[] segments)
    {
        Guard.NotNull(positions, StringTable.GetString(1246199437));
        Guard.NotNull(segments, StringTable.GetString(1247770257));
        // The positions array must be exactly one shorter than the segments array; for example, 3
        // segments need 2 positions. Null arrays already fail the two checks above.
        Guard.IsTrue(positions.Length == segments.Length - 1, StringTable.GetString(1246199411), StringTable.GetString(1246199384));
        // The caller's arrays are stored and later returned as they are, with no copies, so
        // changes made by either side are shared.
        this.positions = positions;
        this.segments = segments;
    }

    public float[] GetPositions() => positions;

    public ArrayBase2[] GetSegments() => segments;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly float[] positions;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ArrayBase2[] segments;
}
