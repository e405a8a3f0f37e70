/*
 * Turns a node on the start or end boundary of an IHolder into a NodePosition next to the nearest
 * structured document tag or tag range marker, or null when none is found. Each resolver tries the
 * adjacent SDT first, then range markers among the siblings, then an enclosing tag, and last a
 * document walk with FieldFormat2. Both resolvers finish in CreatePosition, which descends into
 * the tag with FindBoundaryNode and may fall back to the original node.
 */
using System;
using ZenbeMex;
using ZenbeMex.Markup;

/// <summary>
/// Resolves positions next to the boundaries of structured document tags.
/// </summary>
internal static class AnchorState
{
    /// <summary>
    /// A node that is not an IHolder, and any boundary kind other than Start or End, resolve to the
    /// node itself with the flag false.
    /// </summary>
    internal static NodePosition ResolveTag(Node node, bool moveRight)
    {
        IHolder holder = node as IHolder;
        if (holder == null)
            return new NodePosition(node, false);

        switch (holder.GetBoundaryKind())
        {
            case BoundaryKind.Start:
                return ResolveStartBoundary(node, moveRight);
            case BoundaryKind.End:
                return ResolveEndBoundary(node, moveRight);
            default:
                return new NodePosition(node, false);
        }
    }

    private static NodePosition ResolveStartBoundary(Node node, bool moveRight)
    {
        bool sameParent = true;
        // For a start boundary the first hit wins: the next SDT, then the farthest range marker to
        // the right, then an enclosing SDT, then the forward walk below.
        StructuredDocumentTag tag = node.GetNextSdt() as StructuredDocumentTag;
        if (tag == null)
        {
            Node adjacentRangeStart = FindAdjacentRangeBoundary(node.NextSibling, true);
            if (adjacentRangeStart != null)
                return CreatePosition(adjacentRangeStart, moveRight, adjacentRangeStart.NodeType == NodeType.StructuredDocumentTagRangeStart, node, adjacentRangeStart.NextSibling);
        }

        if (tag == null)
        {
            tag = (StructuredDocumentTag)node.GetAncestor(NodeType.StructuredDocumentTag);
            sameParent = tag == null;
        }

        if (tag == null)
        {
            FieldFormat2 lastSibling = new FieldFormat2(node);
            // Stops at the first StructuredDocumentTag; if the walk meets none, tag stays null and
            // the method returns null.
            while (lastSibling.MoveNext(node.Document, true, true, false, false, false))
            {
                if (lastSibling.GetCurrent().NodeType == NodeType.StructuredDocumentTag)
                {
                    tag = (StructuredDocumentTag)lastSibling.GetCurrent();
                    break;
                }
            }
        }

        return tag != null ? CreatePosition(tag, moveRight, sameParent, node) : null;
    }

    private static NodePosition ResolveEndBoundary(Node node, bool moveRight)
    {
        StructuredDocumentTag tag;
        bool sameParent = false;

        tag = node.GetPreviousSdt() as StructuredDocumentTag;
        if (tag == null)
        {
            Node adjacentRangeEnd = FindAdjacentRangeBoundary(node.PreviousSibling, false);
            if (adjacentRangeEnd != null)
                return CreatePosition(adjacentRangeEnd, moveRight, adjacentRangeEnd.NodeType == NodeType.StructuredDocumentTagRangeStart, node, adjacentRangeEnd.PreviousSibling);
        }

        if (tag == null && node.ParentNode != null && node.ParentNode.NodeType == NodeType.StructuredDocumentTag)
        {
            tag = (StructuredDocumentTag)node.ParentNode;
            sameParent = true;
        }

        if (tag == null)
        {
            FieldFormat2 lastImmediateParent = new FieldFormat2(node);
            // Walks backward and ends at the first SDT, tagged composite or Inline, so the search
            // never passes one of those.
            while (lastImmediateParent.MoveNext(node.Document, false, true, false, false, false))
            {
                Node child = lastImmediateParent.GetCurrent();
                if (child.NodeType == NodeType.StructuredDocumentTag)
                {
                    tag = (StructuredDocumentTag)child;
                    break;
                }

                CompositeNode childComposite = child as CompositeNode;
                if (childComposite != null && childComposite.GetTagName() != String.Empty)
                {
                    // A tagged composite with children yields its last child with the direction
                    // flag inverted; an empty one yields itself.
                    if (childComposite.LastChild != null)
                        return new NodePosition(childComposite.LastChild, !moveRight);

                    return new NodePosition(childComposite, moveRight);
                }

                if (child is Inline)
                {
                    // With moveRight true, a one-character inline gets flag true and a longer one
                    // false; moving left flips both results.
                    bool inlineSurroundedByRunrs = child.GetText().Length == 1;
                    return new NodePosition(child, moveRight ? inlineSurroundedByRunrs : !inlineSurroundedByRunrs);
                }
            }
        }

        return tag != null ? CreatePosition(tag, moveRight, sameParent, node) : null;
    }

    private static Node FindAdjacentRangeBoundary(Node node, bool moveRight)
    {
        Node rangeStart = null;
        // Example moving right over [boundary node, RangeStart, boundary node, RangeEnd, text
        // run]: the loop stops at the run and returns RangeEnd, the last marker seen.
        while (node != null && NodeUtils.HasBoundaryType(node))
        {
            if (node.NodeType == NodeType.StructuredDocumentTagRangeStart || node.NodeType == NodeType.StructuredDocumentTagRangeEnd)
                rangeStart = node;

            node = moveRight ? node.NextSibling : node.PreviousSibling;
        }

        return rangeStart;
    }

    private static NodePosition CreatePosition(StructuredDocumentTag tag, bool moveRight, bool sameParent, Node node)
    {
        Node currentNode = FindBoundaryNode(tag, sameParent);
        return CreatePosition(tag, moveRight, sameParent, node, currentNode);
    }

    private static NodePosition CreatePosition(Node tag, bool moveRight, bool sameParent, Node node, Node currentNode)
    {
        // The candidate gives way to node when it is missing, or when it is a boundary-type
        // sibling of node that sees the same next SDT (moving right) or previous SDT (moving
        // left).
        if (currentNode == null || (NodeUtils.HasBoundaryType(currentNode) && currentNode.ParentNode == node.ParentNode &&
            (moveRight ? (object)currentNode.GetNextSdt() == (object)node.GetNextSdt() : (object)currentNode.GetPreviousSdt() == (object)node.GetPreviousSdt())))
        {
            currentNode = node;
        }

        // The flag is false after a fallback to node. Otherwise, moving right gives true for a
        // same-parent tag or a composite. Moving left gives true only when the tag is not
        // same-parent and the node is either non-composite or a composite with children.
        return new NodePosition(currentNode, currentNode != node && (moveRight ? (sameParent || currentNode.IsComposite) : (!sameParent && (!currentNode.IsComposite || ((CompositeNode)currentNode).HasChildNodes))), tag, node);
    }

    internal static Node FindBoundaryNode(CompositeNode container, bool moveRight)
    {
        for (; ; )
        {
            // Example moving right from a tag that holds a paragraph with a run: the paragraph is
            // composite and not an inline container, so the loop descends once. It then stops at
            // the run and returns the paragraph's FirstChild.
            Node child = moveRight ? container.GetFirstContentChild() : container.GetLastContentChild();
            if (child == null)
                return container.HasChildNodes ? (moveRight ? container.FirstChild : container.LastChild) : container;

            if (!child.IsComposite || child.GetNodeKind() == NodeKind5.InlineContainer)
                break;

            container = (CompositeNode)child;
        }

        return moveRight ? container.FirstChild : container.LastChild;
    }
}
