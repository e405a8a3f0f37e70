/// <summary>
/// Sequential internal record of float X and Y, a Point2D, and float Angle and Scale, all hidden
/// from debugger views.
/// </summary>
internal struct NativePointState
{
    /// <summary>
    /// X sits at offset 0 and Y at 4; Angle and Scale follow Point, so the size of Point2D moves
    /// them.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float X;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float Y;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Point2D Point;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float Angle;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float Scale;
}
