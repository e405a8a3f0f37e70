/*
 * Finds where a structured document tag begins or ends relative to a starting node, and reports
 * whether the caller must keep moving. FindTagBoundary dispatches on the start node's aedm flag.
 * Custom markup runs try fhgb, then range markers among following siblings, an enclosing tag and a
 * cursor scan. Form field input tries fhfw, then markers among preceding siblings, the parent and
 * a cursor scan. Both paths end in PreContinue, which picks the edge leaf through FindEdgeLeaf and
 * sets the continue flag.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal static class StructuredTagNavigator
{
    /// <summary>
    /// A node that is not an IStyleHolder, or whose flag matches neither case, comes back unchanged
    /// with the continue flag false.
    /// </summary>
    internal static BoundaryResult FindTagBoundary(Node startpos, bool forward)
    {
        IStyleHolder textNode = startpos as IStyleHolder;
        if (textNode == null)
            return new BoundaryResult(startpos, false);

        switch (textNode.aedm())
        {
            case BookmarkFlags.CustomMarkupRun:
                return GetNodeRangeForCustomMarkupRun(startpos, forward);
            case BookmarkFlags.FormFieldInput:
                return GetNodeRangeForFormFieldFromInput(startpos, forward);
            default:
                return new BoundaryResult(startpos, false);
        }
    }

    private static BoundaryResult GetNodeRangeForCustomMarkupRun(Node startpos, bool forward)
    {
        StructuredDocumentTag tag = startpos.fhgb() as StructuredDocumentTag;
        if (tag == null)
        {
            // When fhgb gives no tag, a range start or end among the following siblings wins. A
            // start marker sets the flag to true, and the marker's next sibling becomes the
            // candidate edge.
            Node tagPos = FindLastRangeMarker(startpos.NextSibling, true);
            if (tagPos != null)
                return PreContinue(tagPos, forward, tagPos.NodeType == NodeType.StructuredDocumentTagRangeStart, startpos, tagPos.NextSibling);
        }

        bool isSameTag = true;
        // isSameTag stays true when fhgb returned a tag and becomes false when an enclosing tag is
        // found. It is true again when no ancestor exists and the cursor scan below is used.
        if (tag == null)
        {
            tag = (StructuredDocumentTag)startpos.GetAncestor(NodeType.StructuredDocumentTag);
            isSameTag = tag == null;
        }

        if (tag == null)
        {
            NodeCursor layoutEnumerator = new NodeCursor(startpos);
            while (layoutEnumerator.bhvd(startpos.Document, true, true, false, false, false))
            {
                if (layoutEnumerator.GetNode().NodeType == NodeType.StructuredDocumentTag)
                    return PreContinue((StructuredDocumentTag)layoutEnumerator.GetNode(), forward, isSameTag, startpos);
            }
        }

        if (tag != null)
            return PreContinue(tag, forward, isSameTag, startpos);
        else
            return null;
    }

    private static BoundaryResult GetNodeRangeForFormFieldFromInput(Node startpos, bool forward)
    {
        StructuredDocumentTag tag;

        bool isSameTag = false;

        tag = startpos.fhfw() as StructuredDocumentTag;
        if (tag == null)
        {
            Node tagPos = FindLastRangeMarker(startpos.PreviousSibling, false);
            if (tagPos != null)
                return PreContinue(tagPos, forward, tagPos.NodeType == NodeType.StructuredDocumentTagRangeStart, startpos, tagPos.PreviousSibling);
        }

        if (tag == null && startpos.ParentNode != null && startpos.ParentNode.NodeType == NodeType.StructuredDocumentTag)
        {
            tag = (StructuredDocumentTag)startpos.ParentNode;
            isSameTag = true;
        }

        if (tag == null)
        {
            NodeCursor layoutEnumerator = new NodeCursor(startpos);
            while (layoutEnumerator.bhvd(startpos.Document, false, true, false, false, false))
            {
                Node currentNode = layoutEnumerator.GetNode();

                if (currentNode.NodeType == NodeType.StructuredDocumentTag)
                {
                    tag = (StructuredDocumentTag)currentNode;
                    break;
                }

                CompositeNode compositeNode = currentNode as CompositeNode;
                // A composite with a non-empty fcvf ends the scan before any tag is reached. The
                // boundary is its last child with the flag inverted, or the composite itself when
                // it has no children.
                if (compositeNode != null && compositeNode.fcvf() != string.Empty)
                {
                    if (compositeNode.LastChild != null)
                        return new BoundaryResult(compositeNode.LastChild, !forward);
                    else
                        return new BoundaryResult(compositeNode, forward);
                }

                Inline inline = currentNode as Inline;
                if (inline != null)
                {
                    // A one-character inline counts as being at its end. Forward returns that flag
                    // and backward its negation, so moving forward over a longer inline gives
                    // false.
                    bool atEndOfTheInlineNode = inline.GetText().Length == 1;
                    return new BoundaryResult(inline, forward ? atEndOfTheInlineNode : !atEndOfTheInlineNode);
                }
            }
        }

        if (tag != null)
            return PreContinue(tag, forward, isSameTag, startpos);
        else
            return null;
    }

    /// <summary>
    /// Returns the last range start or end marker seen before ehsi rejects a node, so the farthest
    /// marker wins; returns null if there is none, or if the first node is null or rejected.
    /// </summary>
    private static Node FindLastRangeMarker(Node node, bool forward)
    {
        Node marker = null;
        while (node != null && NodeFilter2.ehsi(node))
        {
            if (node.NodeType == NodeType.StructuredDocumentTagRangeStart || node.NodeType == NodeType.StructuredDocumentTagRangeEnd)
                marker = node;
            node = forward ? node.NextSibling : node.PreviousSibling;
        }
        return marker;
    }

    private static BoundaryResult PreContinue(StructuredDocumentTag tag, bool forward, bool isCustomMarkupTagChanged, Node at)
    {
        // The flag is passed as FindEdgeLeaf's direction, so true descends toward first children
        // and false toward last children.
        Node start = FindEdgeLeaf(tag, isCustomMarkupTagChanged);

        return PreContinue(tag, forward, isCustomMarkupTagChanged, at, start);
    }

    private static BoundaryResult PreContinue(Node tag, bool forward, bool isCustomMarkupTagChanged, Node at, Node start)
    {
        // The start falls back to the original node when no edge was found. It also falls back
        // when start is an ehsi-accepted sibling whose fhgb (forward) or fhfw (backward) matches
        // the original node's.
        if (start == null || NodeFilter2.ehsi(start) && start.ParentNode == at.ParentNode && (forward ? (object)start.fhgb() == (object)at.fhgb() : (object)start.fhfw() == (object)at.fhfw()))
            start = at;

        // There is no need to continue when start equals at. Otherwise forward continues if the
        // flag is set or start is composite, and backward continues only when the flag is clear
        // and start is a leaf or a composite with children.
        bool needContinue = start != at && (forward ? isCustomMarkupTagChanged || start.IsComposite : !isCustomMarkupTagChanged && (!start.IsComposite || ((CompositeNode)start).HasChildNodes));
        return new BoundaryResult(start, needContinue, tag, at);
    }

    internal static Node FindEdgeLeaf(CompositeNode startNode, bool forward)
    {
        while (true)
        {
            // Descends using fcvb forward or fcvc backward, stopping at a leaf or an Atomic
            // composite. The result is then the current node's first or last child, or the node
            // itself when it has no children.
            Node child = forward ? startNode.fcvb() : startNode.fcvc();

            if (child == null)
            {
                if (!startNode.HasChildNodes)
                    return startNode;
                else
                    return forward ? startNode.FirstChild : startNode.LastChild;
            }

            if (!child.IsComposite || child.fhgj() == NodeKind8.Atomic)
                break;

            //If need move down the tree
            startNode = (CompositeNode)child;
        }

        return forward ? startNode.FirstChild : startNode.LastChild;
    }
}
