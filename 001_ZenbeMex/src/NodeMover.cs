/*
 * Removes a span of document nodes from start to end, with both ends included. MoveSiblings picks
 * a strategy from how the parents of the two ends relate: the same parent, sibling parents, or
 * parents whose own parents are siblings. The other overrides remove spans, single nodes or runs
 * of cells with the same sibling walk. Move runs the shared singleton through the base class's
 * Process.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class NodeMover : NodeRangeProcessor
{
    private NodeMover()
    {
    }

    private static readonly NodeMover Instance = new NodeMover();

    internal static void Move(Node start, Node end, RangeOptions options)
    {
        Instance.Process(start, end, options);
    }

    protected override void MoveSiblings(Node start, Node end)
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
            // Example: start in the first of three paragraphs and end in the third, all in one
            // body. The first paragraph loses its nodes from start to its end, the third loses its
            // nodes up to end, and after MoveAllChildren the first and second paragraph nodes are
            // removed.
            MergeParents(start, end, true);
            return;
        }
        MergeGrandparents(start, end);
    }

    private static void RemoveWithinParent(Node start, Node end)
    {
        RemoveRange(start, end);
    }

    private void MergeParents(Node start, Node end, bool removeBetween)
    {
        CompositeNode startParent = start.ParentNode;
        CompositeNode endParent = end.ParentNode;
        RemoveRange(start, startParent.LastChild);
        RemoveRange(endParent.FirstChild, end);
        NodeHelper2.MoveAllChildren(startParent, endParent);
        if (removeBetween)
        {
            // This range begins at startParent itself, so it has to run after MoveAllChildren has
            // moved the children between the parents.
            RemoveRange(startParent, endParent.PreviousSibling);
        }
    }

    private void MergeGrandparents(Node start, Node end)
    {
        CompositeNode startParent = start.ParentNode;
        CompositeNode endParent = end.ParentNode;
        CompositeNode startGrandparent = startParent.ParentNode;
        CompositeNode endGrandparent = endParent.ParentNode;
        MergeParents(start, end, false);
        // Removes startParent and its later siblings; the grandparents are then merged the same
        // way MergeParents merges parents.
        RemoveRange(startParent, startGrandparent.LastChild);
        if (endParent.PreviousSibling != null)
        {
            RemoveRange(endGrandparent.FirstChild, endParent.PreviousSibling);
        }
        NodeHelper2.MoveAllChildren(startGrandparent, endGrandparent);
        RemoveRange(startGrandparent, endGrandparent.PreviousSibling);
    }

    protected override void RemoveSpan(Node start, Node end)
    {
        RemoveRange(start, end);
    }

    protected override void RemoveNode(Node node)
    {
        node.Remove();
    }

    protected override void RemoveCells(Cell first, Cell last)
    {
        RemoveRange(first, last);
    }

    private static void RemoveRange(Node first, Node last)
    {
        // NextSibling is read before Remove because a removed node is detached from its siblings.
        // last must be first or a later sibling of first, and both ends are removed.
        Node current;
        Node next = first;
        do
        {
            current = next;
            next = current.NextSibling;
            current.Remove();
        } while (current != last);
    }
}
