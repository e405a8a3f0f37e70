/*
 * Value record placing an item: an owner handle, integer X and Y, an anchor kind, a double
 * rotation and an integer z-order, all hidden from the debugger.
 */
using System.Diagnostics;

internal struct LayoutPosition
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ContextHandle2 Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int X;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Y;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ModeKind2 Anchor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double Rotation;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int ZOrder;
}
