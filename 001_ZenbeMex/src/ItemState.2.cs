/*
 * Four states numbered 0 to 3; State00 is zero, so default(ItemState) and any unset field hold it.
 */
using System.Diagnostics;

internal enum ItemState : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    State00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    State01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    State02 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    State03 = 3,
}
