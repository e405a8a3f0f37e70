/*
 * Holds a position together with its bounds offset; ToString formats X, Y, Dx and Dy using a
 * StringTable format string.
 */
using System.Diagnostics;

internal struct PositionPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public PositionInfo Position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Offset Bounds;

    public override string ToString()
    {
        return string.Format(StringTable.Get(1246026468), Position.X, Position.Y, Bounds.Dx, Bounds.Dy);
    }
}
