/*
 * Toggle00 is zero and the rest are single-bit values from 1 to 16384 meant for bitwise OR, with
 * no members for the bits 32, 512 and 1024.
 */
using System.Diagnostics;

/// <summary>
/// The enum has no [Flags] attribute, so a combination such as Toggle01 | Toggle02 has no name and
/// ToString returns "3".
/// </summary>
internal enum ToggleFlags : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle02 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle03 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle04 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle05 = 16,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle06 = 64,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle07 = 128,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle08 = 256,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle09 = 2048,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle10 = 4096,
    /// <summary>
    /// Toggle12 (8192) is declared before Toggle11 (16384), so at this end the names do not follow
    /// bit order.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle12 = 8192,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Toggle11 = 16384,
}
