/*
 * Value record of five signed integer measures, a native handle and a style value. No member here
 * computes or checks these numbers against each other.
 */
using System.Diagnostics;

internal struct GlyphMetrics
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Ascent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Descent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Leading;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public qwo Style;
}
