/*
 * Groups four int fields in a plain value struct. Each field is hidden from debugger variable
 * windows, so watch them by name when inspecting.
 */
using System.Numerics;
using System.Diagnostics;
internal struct PackedCounters
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int First;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Second;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Third;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Fourth;
}
