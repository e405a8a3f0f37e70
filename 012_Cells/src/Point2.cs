/// <summary>
/// Value type of two int fields, X and Y, each hidden from debugger variable windows.
/// </summary>
internal struct Point2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int X;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Y;
}
