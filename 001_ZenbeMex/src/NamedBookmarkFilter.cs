/*
 * Filters a node range so that only the content between the start and end of one named bookmark is
 * included. The base filter excludes by default, and this override switches inclusion on at the
 * matching BookmarkStart and off after the matching BookmarkEnd. HasSeenStart reports whether the
 * start was met.
 */
using System.Diagnostics;
internal sealed class NamedBookmarkFilter : NodeFilterBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool seenStart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string bookmarkName;
    internal NamedBookmarkFilter(NodeRange range, string name) : base(range, FilterOptions.Exclude, false)
    {
        bookmarkName = name;
    }

    protected override void ProcessNode()
    {
        if (IsTargetBookmarkStart())
        {
            // Inclusion is switched on before the base processes the start node, so the start
            // itself is included.
            StartIncluding();
            base.ProcessNode();
            SetSeenStart(true);
            return;
        }

        if (IsTargetBookmarkEnd())
        {
            // The end node is processed while still included, and inclusion stops only afterwards.
            base.ProcessNode();
            StopIncluding();
            return;
        }

        base.ProcessNode();
    }

    private bool IsTargetBookmarkStart()
    {
        return CurrentNode().NodeType == ZenbeMex.NodeType.BookmarkStart && ((ZenbeMex.BookmarkStart)CurrentNode()).Name == bookmarkName;
    }

    private bool IsTargetBookmarkEnd()
    {
        return CurrentNode().NodeType == ZenbeMex.NodeType.BookmarkEnd && ((ZenbeMex.BookmarkEnd)CurrentNode()).Name == bookmarkName;
    }

    internal bool HasSeenStart()
    {
        return seenStart;
    }

    private void SetSeenStart(bool value)
    {
        seenStart = value;
    }
}
