/*
 * Value type grouping a result code, native pointers, flags and a cell position, whose ToString
 * formats most of them into one line for display.
 */
using System;
using System.Diagnostics;

[CLSCompliant(false)]
internal struct DebugInfo
{
    /// <summary>
    /// Every field is hidden from debugger variable views, which leaves ToString as the visible
    /// summary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IntPtr Context;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ResultCode2 Result;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IntPtr Source;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IntPtr Target;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal uint Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CellPosition Position;

    public override string ToString()
    {
        // Result is passed twice, as its number and as its name; the pointers are widened to
        // Int64, and Flags is not included.
        return string.Format(
            StringTable.Get(1246020930),
            new object[] { (int)Result, Result.ToString(), Context.ToInt64(), Source.ToInt64(), Target.ToInt64(), Position });
    }
}
