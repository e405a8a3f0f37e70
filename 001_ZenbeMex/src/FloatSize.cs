/*
 * Holds a float Width and Height in internal fields, which only this assembly can read or write.
 */
using ZenbeMex.Drawing;

internal struct FloatSize
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float Width;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float Height;
}
