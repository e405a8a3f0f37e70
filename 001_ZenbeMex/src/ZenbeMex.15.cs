/*
 * Declares internal enums for orientation, slot, layout and mode choices; System.Diagnostics
 * supplies DebuggerBrowsable, which hides the Slot and Mode members from debugger views.
 */
using System.Diagnostics;

internal enum Orientation2 : uint
{
    Vertical = 0,
    Horizontal = 1u,
    /// <summary>
    /// Auto is uint.MaxValue, far above Vertical and Horizontal, so numeric comparisons rank it
    /// highest.
    /// </summary>
    Auto = uint.MaxValue,
}

internal enum Slot
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    First = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Second = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Third = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Fourth = 3,
}

internal enum LayoutMode
{
    SideBySide = 0,
    StaggerEven = 1,
    StaggerOdd = 2,
}

internal enum Mode
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    First = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Second = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Third = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Fourth = 3,
}
