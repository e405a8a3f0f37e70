using System;
using ZenbeMex;

/// <summary>
/// Subclasses supply the three move handlers, and Dispatch selects one of them from ClassifyMove's
/// result.
/// </summary>
internal abstract class NodeRelocatorBase
{
    /// <summary>
    /// Handles suitable case, when it is possible to simply move nodes without changing structure of document.
    /// </summary>
    protected abstract void OnSameParentMoved(Node fRoot, Node lRoot);

    /// <summary>
    /// Handles complex case when it is necessary to split nodes in parts and then process them.
    /// </summary>
    protected abstract void OnCrossParentMoved(Node fSplit, Node lSplit);

    /// <summary>
    /// Handles case when both nodes is the same.
    /// </summary>
    protected abstract void OnNodeRemoved(Node node);
    
    /// <summary>
    /// Analyzes nodes to determine which case should be handled.
    /// </summary>
    /// <returns>Type of case can be processed by Dispatch method</returns>
    internal static NodeRelation ClassifyMove(Node fRoot, Node lRoot, bool simplifyMarkupIfRevisions)
    {
        // The order of checks matters. A lone shape is handled first. With
        // simplifyMarkupIfRevisions set, rows sharing a table take precedence over a shared
        // parent; without it, rows are tried only when the parent check fails.
        if (fRoot == lRoot && fRoot.NodeType == NodeType.Shape)
        {
            return NodeRelation.IsertingSingleNodes;
        }
        if (simplifyMarkupIfRevisions && CheckNoParents(fRoot, lRoot, true))
        {
            return NodeRelation.Complex;
        }
        if (CheckParent(fRoot, lRoot))
        {
            return NodeRelation.Simple;
        }
        if (!simplifyMarkupIfRevisions && CheckNoParents(fRoot, lRoot, false))
        {
            return NodeRelation.Complex;
        }

        return NodeRelation.None;
    }

    private static bool CheckParent(Node firstNode, Node lastNode)
    {
        // Each node must have a parent and a grandparent, or this throws NullReferenceException.
        // Grandparents that are bodies of different sections also count as a shared parent.
        Node fParent = firstNode.ParentNode.ParentNode;
        Node lParent = lastNode.ParentNode.ParentNode;

        if (fParent == lParent)
        {
            return true;
        }
        if (fParent.NodeType == NodeType.Body && fParent.ParentNode.NodeType == NodeType.Section
        && lParent.NodeType == NodeType.Body && lParent.ParentNode.NodeType == NodeType.Section)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks that nodes have any parents.
    /// </summary>
    /// <param name="firstNode">First node</param>
    /// <param name="lastNode">Last node</param>
    /// <param name="isInsertAfter">insertAfter or insertBefore sequence will be used</param>
    /// <returns><c>true</c> if both nodes have any parent</returns>
    private static bool CheckNoParents(Node firstNode, Node lastNode, bool isInsertAfter)
    {
        Node firstNodeAnyParent = TableCellNavigator.GetFirstCellRow(firstNode);
        Node lastNodeAnyParent = TableCellNavigator.GetAdjacentRow(lastNode, isInsertAfter);

        // If either node has no row, the rows are treated as unrelated.
        if (firstNodeAnyParent != null && lastNodeAnyParent != null)
        {
            return firstNodeAnyParent.ParentNode == lastNodeAnyParent.ParentNode;
        }

        return false;
    }

    /// <summary>
    /// Depending on the <see cref="NodeRelation"/> performs the respective work to helps split document to pages. 
    /// </summary>
    /// <param name="fNode">The first node</param>
    /// <param name="lNode">The last node</param>
    protected void Dispatch(Node fNode, Node lNode, bool simplifyMarkupIfRevisions)
    {
        switch (ClassifyMove(fNode, lNode, simplifyMarkupIfRevisions))
        {
            case NodeRelation.Simple:
                OnSameParentMoved(fNode, lNode);
                break;
            case NodeRelation.Complex:
                InsertComplexNodes(fNode, lNode, simplifyMarkupIfRevisions);
                break;
            case NodeRelation.IsertingSingleNodes:
                OnNodeRemoved(fNode);
                break;
            // A NodeRelation.None result has no handler, so it throws InvalidOperationException.
            default:
                throw new InvalidOperationException();
        }
    }

    private void InsertComplexNodes(Node fNode, Node lNode, bool simplifyMarkupIfRevisions)
    {
        Node fSplit = TableCellNavigator.GetFirstCellRow(fNode);
        // The same flag is passed as isInsertAfter that ClassifyMove used, so the split rows are
        // the ones that were compared.
        Node lSplit = TableCellNavigator.GetAdjacentRow(lNode, simplifyMarkupIfRevisions);

        OnCrossParentMoved(fSplit, lSplit);
    }

}
