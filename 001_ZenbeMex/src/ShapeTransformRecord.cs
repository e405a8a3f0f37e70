/*
 * Value record for a transform: an owner handle, an integer origin, a native handle, double scale
 * factors and angle, an int flag set and a kind value.
 */
using System.Diagnostics;

internal struct ShapeTransformRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ContextHandle2 Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int X;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Y;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;
    /// <summary>
    /// ScaleX and ScaleY default to 0 in a new struct, not 1, so an unset record holds a zero
    /// scale.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double ScaleX;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double ScaleY;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double Angle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public upq Kind;
}
