/*
 * List header with a pointer-sized size, an item count, a capacity and an unmanaged pointer to
 * nint items. Nothing here allocates them or checks Count against Capacity.
 */
using System.Diagnostics;

internal struct NativeListNode
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Size;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Capacity;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe nint* Items;
}
