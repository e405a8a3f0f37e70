/*
 * Finds an editable range start or end with a given id under a node by running a visitor over it.
 * Each static method builds a fresh locator that looks only for starts or only for ends, lets the
 * node accept it, and reads back the matched node. The visit stops at the first match, so when ids
 * repeat, the first one in visit order wins. The Require variants turn a missing match into an
 * InvalidOperationException.
 */
using ZenbeMex;
using System;
internal sealed class EditableRangeLocator : DocumentVisitor
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int rangeId;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool findStart;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private EditableRangeStart foundStart;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private EditableRangeEnd foundEnd;
    /// <summary>
    /// findStart decides which of the two visit methods may record a match; nodes of the other kind
    /// are always passed over.
    /// </summary>
    private EditableRangeLocator(int rangeId, bool findStart)
    {
        this.rangeId = rangeId;
        this.findStart = findStart;
    }
    internal static EditableRangeStart FindRangeStart(Node node, int id)
    {
        EditableRangeLocator locator = new EditableRangeLocator(id, true);
        node.Accept(locator);
        // Null when no start with this id was visited.
        return locator.foundStart;
    }
    internal static EditableRangeEnd FindRangeEnd(Node node, int id)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1247242210));
        }
        EditableRangeLocator locator = new EditableRangeLocator(id, false);
        node.Accept(locator);
        // Null when no end with this id was visited.
        return locator.foundEnd;
    }
    internal static EditableRangeStart RequireRangeStart(Node node, int id)
    {
        EditableRangeStart editableRangeStart = FindRangeStart(node, id);
        if (editableRangeStart == null)
        {
            // The message is formatted with the id that was not found.
            throw new InvalidOperationException(string.Format(StringTable.GetString(1247242207), id));
        }
        return editableRangeStart;
    }
    internal static EditableRangeEnd RequireRangeEnd(Node node, int id)
    {
        EditableRangeEnd editableRangeEnd = FindRangeEnd(node, id);
        if (editableRangeEnd == null)
        {
            throw new InvalidOperationException(string.Format(StringTable.GetString(1247242207), id));
        }
        return editableRangeEnd;
    }
    public override VisitorAction VisitEditableRangeStart(EditableRangeStart editableRangeStart)
    {
        // Both the kind and the id must match; a start with a matching id is ignored while ends
        // are being sought.
        if (findStart && rangeId == editableRangeStart.Id)
        {
            foundStart = editableRangeStart;
            // Stop ends the traversal, so later nodes are not visited and foundStart keeps this
            // first match.
            return VisitorAction.Stop;
        }
        return VisitorAction.Continue;
    }
    public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd editableRangeEnd)
    {
        if (!findStart && rangeId == editableRangeEnd.Id)
        {
            foundEnd = editableRangeEnd;
            // Stop ends the traversal here as well, keeping the first matching end.
            return VisitorAction.Stop;
        }
        return VisitorAction.Continue;
    }
}
