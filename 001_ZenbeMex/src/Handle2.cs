/// <summary>
/// Pairs an int Id with a native-sized pointer value.
/// </summary>
internal struct Handle2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Id;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Ptr;
}
