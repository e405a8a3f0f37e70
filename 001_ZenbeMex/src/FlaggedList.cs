/*
 * Wraps a wce range of LayoutNode11 items and adds a read-only flagState. The full constructor
 * sets it, and the baseFlag-only constructor leaves it false.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class FlaggedList : wce<LayoutNode11>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool flagState;

    internal FlaggedList(List<LayoutNode11> items, int start, int end,
        bool baseFlag, bool flagState)
        : base(items, start, end, baseFlag)
    {
        this.flagState = flagState;
    }

    internal FlaggedList(bool baseFlag)
        : base(baseFlag)
    {
        flagState = false;
    }

    internal bool GetFlagState()
    {
        return flagState;
    }
}
