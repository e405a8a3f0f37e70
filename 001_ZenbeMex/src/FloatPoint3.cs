/// <summary>
/// Holds a pair of float coordinates, X and Y, as a copyable value type.
/// </summary>
internal struct FloatPoint3
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public float X;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public float Y;
}
