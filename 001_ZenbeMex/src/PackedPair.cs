/*
 * Pairs a StyleKey2 with a SharedBufferView in one struct and caches the struct's byte size in a
 * static field.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
#pragma warning disable 1591
/// <summary>
/// Pack = 1 places the two fields one after the other in declaration order, with no padding between
/// them.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct PackedPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public StyleKey2 first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SharedBufferView second;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int SizeInBytes = SizeCalculator<PackedPair>.GetSize();
}
