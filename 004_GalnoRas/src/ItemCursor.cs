/*
 * Runs a list of operations forward in the order they were added. When one fails, it rolls back
 * the earlier ones in reverse order. The shared index marks where the next Step resumes.
 */
using System.Collections.Generic;

internal sealed class ItemCursor
{
    private int index = 0;
    private readonly List<OperationBase> operations = new List<OperationBase>();
    private nkc forwardResult = new nkc(-1, true, null);
    private nkc backwardResult = new nkc(-1, true, null);
    public ItemCursor() { }
    public nkc GetForwardResult() { return forwardResult; }
    public nkc GetBackwardResult() { return backwardResult; }
    public void AddPair(ActionHandler nodeBefore, ActionHandler nodeAfter)
    {
        var pageBreakPositionWrapper = new cnz(nodeBefore, nodeAfter);
        Add(pageBreakPositionWrapper);
    }
    public void Add(OperationBase pageBreakPositionWrapper)
    {
        // The operation's index is the list count before it is added, which is its position in the
        // list.
        pageBreakPositionWrapper.SetOperationIndex(operations.Count);
        operations.Add(pageBreakPositionWrapper);
    }
    public void Step()
    {
        forwardResult = ExecuteForward();
        if (!forwardResult.bvar)
            backwardResult = RollbackBackward();
    }
    private nkc ExecuteForward()
    {
        var nodeWithModifications = new nkc(-1, true, null);
        for (; index < operations.Count; index++)
        {
            nodeWithModifications = operations[index].TryExecute();
            if (!nodeWithModifications.bvar) break;
        }

        return nodeWithModifications;
    }

    /// <summary>
    /// Take three operations where the third fails (its bvar is false). Forward stops with index at
    /// 2. The decrement starts the rollback at 1 and then 0, and index is clamped from -1 to 0, so
    /// the next Step starts again from the beginning.
    /// </summary>
    private nkc RollbackBackward()
    {
        index--;
        var nodeWithModifications = new nkc(-1, true, null);
        for (; index >= 0; index--)
        {
            nodeWithModifications = operations[index].TryRollback();
            if (!nodeWithModifications.bvar) break;
        }
        if (index < 0) index = 0;

        return nodeWithModifications;
    }
}
