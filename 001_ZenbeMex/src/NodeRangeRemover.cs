/*
 * Deletes the nodes from a start node through an end node using one shared stateless instance,
 * with the base ApplyRelation passing the cases to the Visit overrides. Nodes that share a parent
 * are removed as one run of siblings. When start and end sit one or two levels apart, the
 * containers are trimmed, merged with CellAccess.MergeNodes, and the start-side run up to the end
 * side is removed.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class NodeRangeRemover : RangeVisitorBase
{
    private NodeRangeRemover()
    {
    }

    private static readonly NodeRangeRemover Instance = new NodeRangeRemover();

    internal static void RemoveRange(Node start, Node end, MergeMode mode)
    {
        Instance.ApplyRelation(start, end, mode);
    }

    /// <summary>
    /// Assumes both nodes have parents. When the grandparents also differ, they must be siblings,
    /// with start's grandparent first.
    /// </summary>
    protected override void VisitNodePair(Node start, Node end)
    {
        CompositeNode startParent = start.ParentNode;
        CompositeNode endParent = end.ParentNode;

        if (startParent == endParent)
        {
            RemoveWithinParent(start, end);
            return;
        }

        if (startParent.ParentNode == endParent.ParentNode)
        {
            RemoveAcrossParents(start, end, true);
            return;
        }

        RemoveAcrossGrandparents(start, end);
    }

    private static void RemoveWithinParent(Node start, Node end)
    {
        RemoveSiblings(start, end);
    }

    /// <summary>
    /// Both parents are trimmed before merging. The run from startParent up to the node before
    /// endParent is removed afterwards, so endParent survives. The grandparent case passes false
    /// because the parents there are not siblings.
    /// </summary>
    private void RemoveAcrossParents(Node start, Node end, bool removeBetween)
    {
        CompositeNode startParent = start.ParentNode;
        CompositeNode endParent = end.ParentNode;

        RemoveSiblings(start, startParent.LastChild);
        RemoveSiblings(endParent.FirstChild, end);

        CellAccess.MergeNodes(startParent, endParent);

        if (removeBetween)
        {
            RemoveSiblings(startParent, endParent.PreviousSibling);
        }
    }

    private void RemoveAcrossGrandparents(Node start, Node end)
    {
        CompositeNode startParent = start.ParentNode;
        CompositeNode endParent = end.ParentNode;
        CompositeNode startGrandparent = startParent.ParentNode;
        CompositeNode endGrandparent = endParent.ParentNode;

        RemoveAcrossParents(start, end, false);

        RemoveSiblings(startParent, startGrandparent.LastChild);
        // Skipped when endParent is its grandparent's first child, since RemoveSiblings could
        // never reach a null end.
        if (endParent.PreviousSibling != null)
        {
            RemoveSiblings(endGrandparent.FirstChild, endParent.PreviousSibling);
        }

        CellAccess.MergeNodes(startGrandparent, endGrandparent);
        RemoveSiblings(startGrandparent, endGrandparent.PreviousSibling);
    }

    protected override void VisitNodeRange(Node start, Node end)
    {
        RemoveSiblings(start, end);
    }

    protected override void VisitSingleNode(Node node)
    {
        node.Remove();
    }

    protected override void VisitCellPair(Cell start, Cell end)
    {
        RemoveSiblings(start, end);
    }

    /// <summary>
    /// Removes start and each following sibling through end inclusive; start is removed even when
    /// it equals end. next is read before Remove, and end must be reachable through NextSibling, or
    /// the walk hits null and fails.
    /// </summary>
    private static void RemoveSiblings(Node start, Node end)
    {
        Node current = null;
        Node next = start;

        do
        {
            current = next;
            next = current.NextSibling;
            current.Remove();
        }
        while (current != end);
    }
}
