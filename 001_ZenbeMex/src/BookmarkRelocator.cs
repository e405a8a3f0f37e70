/// <summary>
/// Walks the document tree from its root and moves bookmark start and end nodes out of subtrees the
/// classifier marks as top level, into the nearest enclosing non-top-level composite that can hold
/// them. Inside a top-level subtree, direct bookmark children are gathered into one pending list
/// shared by the whole walk. Each non-top-level composite then offers that list a slot at its start
/// and a slot right after each composite child.
/// </summary>
internal sealed class BookmarkRelocator {
    private readonly ZenbeMex.DocumentBase parentDocumentBase;
    private readonly NodeClassifier provider;
    internal BookmarkRelocator(ZenbeMex.DocumentBase document, NodeClassifier newProvider) {
        parentDocumentBase = document;
        provider = newProvider;
    }
    /// <summary>
    /// The root always starts as not top level, so the classifier is only consulted for its
    /// descendants.
    /// </summary>
    internal void ProcessDocument() {
        CollectBookmarks(
            (ZenbeMex.CompositeNode)parentDocumentBase,
            false,
            new System.Collections.Generic.List<ZenbeMex.Node>());
    }
    private void CollectBookmarks(ZenbeMex.CompositeNode node, bool isTopLevel, System.Collections.Generic.List<ZenbeMex.Node> topLevelOutsideNodes) {
        if (!isTopLevel) {
            MoveBookmarks(node, node.FirstChild, topLevelOutsideNodes);
        }

        ZenbeMex.Node nextChildNode = node.FirstChild;
        while (nextChildNode != null) {
            // The next sibling is read before recursing, so nodes inserted in front of it are not
            // visited again.
            ZenbeMex.Node sibling = nextChildNode.NextSibling;
            if (nextChildNode is ZenbeMex.CompositeNode) {
                ZenbeMex.CompositeNode childNode = (ZenbeMex.CompositeNode)nextChildNode;
                this.CollectBookmarks(childNode, isTopLevel || provider.IsTopLevel(childNode), topLevelOutsideNodes);
                if (!isTopLevel) {
                    MoveBookmarks(node, sibling, topLevelOutsideNodes);
                }
            } else if (isTopLevel) {
                if (nextChildNode.NodeType == ZenbeMex.NodeType.BookmarkStart ||
                    nextChildNode.NodeType == ZenbeMex.NodeType.BookmarkEnd) {
                    topLevelOutsideNodes.Add(nextChildNode);
                }
            }
            nextChildNode = sibling;
        }
    }
    private static void MoveBookmarks(ZenbeMex.CompositeNode destinationNode, ZenbeMex.Node sourceNode, System.Collections.Generic.List<ZenbeMex.Node> topLevelOutsideNodes) {
        int i = 0;
        while (i < topLevelOutsideNodes.Count) {
            ZenbeMex.Node node = topLevelOutsideNodes[i];
            if (destinationNode.CanInsert(node)) {
                // A start needs a Container destination, and an end waits while its own start is
                // still pending earlier in the list, which keeps start before end. For pending
                // [start a, end a] going into a Container, the start goes in, the end drops to
                // index 0, finds no earlier start and follows it before the same node.
                if ((node.NodeType != ZenbeMex.NodeType.BookmarkStart || AcceptsBookmarkStart(destinationNode)) && (node.NodeType != ZenbeMex.NodeType.BookmarkEnd || !HasBookmarkStart(topLevelOutsideNodes, i - 1, ((ZenbeMex.BookmarkEnd)node).Name))) {
                    destinationNode.InsertBefore(node, sourceNode);
                    topLevelOutsideNodes.RemoveAt(i);
                    // There is no increment here, because RemoveAt shifts the next pending node
                    // into index i.
                    continue;
                }
            }
            i++;
        }
    }
    private static bool AcceptsBookmarkStart(ZenbeMex.CompositeNode node) {
        return node.GetNodeKind() == NodeKind5.Container;
    }
    private static bool HasBookmarkStart(System.Collections.Generic.List<ZenbeMex.Node> nodes, int toIndex, string bookmarkName) {
        for (int i = 0; i <= toIndex; i++) {
            if (nodes[i].NodeType == ZenbeMex.NodeType.BookmarkStart && StringHelper.AreEqual(((ZenbeMex.BookmarkStart)nodes[i]).Name, bookmarkName)) {
                return true;
            }
        }
        return false;
    }
}
