/*
 * Pointer to a NativeListNode plus an int length, and reading through that pointer needs unsafe
 * code.
 */
using System.Diagnostics;

internal struct NativeBufferRef
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe NativeListNode* Buffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;
}
