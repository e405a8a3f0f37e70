/*
 * Twelve names over eleven values: Step00 to Step10 count 0 to 10, and Step11 repeats 10.
 */
using System.Diagnostics;

internal enum StepCode : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step02 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step03 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step04 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step05 = 5,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step06 = 6,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step07 = 7,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step08 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step09 = 9,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step10 = 10,
    /// <summary>
    /// Step11 equals Step10, so a test for one also matches the other, and Enum.GetValues lists the
    /// value 10 twice.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Step11 = 10,
}
