using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

/// <summary>
/// Helper class that tracks inline structured document tags created during import.
/// </summary>
/// <remarks>
/// When importing Inline Sdt nodes, it is necessary to map newly created SdtNodes to previously created nodes,
/// to be able to process every node separately.
/// The problem is that new SdtNodes are moved around during this process, so it is necessary to find only those
/// that contains content.
/// </remarks>
internal sealed class InlineTagTracker
{
    private StructuredDocumentTag currentTag;
    private CompositeNode targetParent;
    private readonly List<Node> topLevelNodes = new List<Node>();
    private readonly IDictionary<IMarkupNode, Node> nodeMap;
    private readonly Dictionary<Node, IList<Node>> movedNodes = new Dictionary<Node, IList<Node>>();
    private readonly Dictionary<Node, CompositeNode> movedNodeParents = new Dictionary<Node, CompositeNode>();
    private readonly Dictionary<Node, IList<Node>> inlineNodes = new Dictionary<Node, IList<Node>>();
    private readonly Dictionary<Node, CompositeNode> targetParents = new Dictionary<Node, CompositeNode>();

    internal InlineTagTracker(IDictionary<IMarkupNode, Node> nodeMap)
    {
        this.nodeMap = nodeMap;
    }

    /// <summary>
    /// Helper method, saving the top-level external nodes.
    /// </summary>
    /// <param name="tag"> Processed node.</param>
    internal void BeginTag(StructuredDocumentTag tag)
    {
        // Only the outermost tag is tracked. Nested calls are ignored until Reset clears
        // currentTag, so the top-level node list gets one entry per outer tag.
        if (currentTag != null)
            return;

        currentTag = tag;
        topLevelNodes.Add(currentTag);
    }

    /// <summary>
    /// Helper method, saving inline-level nodes.
    /// Also, it saves the paragraphs containing sdt, to move them to the sdt node after all needed imported nodes will be added.
    /// </summary>
    /// <param name="tag">Sdt node</param>
    /// <param name="currentNodeType">The node type.
    /// If the SDT parent node is the Table, the current tag is reset.</param>
    internal int AddInlineNode(StructuredDocumentTag tag, NodeType currentNodeType)
    {
        if (tag.Level != MarkupLevel.Inline)
            return -1;

        // Returns -1 for a non-inline tag or when no outer tag is open; otherwise returns the
        // index of a null slot that SetInlineNode fills later.
        IList<Node> nodes = null;
        if (currentTag != null)
        {
            // The first inline tag under an outer tag creates the list. Slot 0 holds the
            // containing paragraph unless another tag's list already starts with it. For example,
            // an unregistered paragraph gives [para, null] and returns 1, while a registered one
            // gives [null] and returns 0.
            if (!inlineNodes.ContainsKey(currentTag))
            {
                nodes = new List<Node>();
                Paragraph para = (Paragraph)tag.GetAncestor(NodeType.Paragraph);
                if (!IsParagraphRegistered(para))
                    nodes.Add(para);

                SaveTargetParent(currentTag, para);
                inlineNodes[currentTag] = nodes;
            }

            nodes = inlineNodes[currentTag];
            nodes.Add(null);
        }

        // Table content ends the current grouping, so the next tag starts a new list and a new
        // target parent.
        if (currentNodeType == NodeType.Table)
            this.Reset();

        return nodes == null ? -1 : nodes.Count - 1;
    }

    /// <summary>
    /// Save current processed node, to prepare for shifting.
    /// It surely knows then all the generated nodes are added to the document, if the current InlineLevel SdtNodes
    /// index is equal to the SdtNodes count.
    /// </summary>
    /// <param name="tag">Current SdtNode</param>
    /// <param name="node">Newly generated node</param>
    /// <param name="index">Index in the SdtNodes list</param>
    internal void SetInlineNode(StructuredDocumentTag tag, Node node, int index)
    {
        if (tag != null && tag.Level != MarkupLevel.Inline)
            return;

        // With no tag, the node is top-level and serves as its own anchor for finding the target
        // parent.
        if (tag == null)
        {
            SaveTargetParent(node, node);
            topLevelNodes.Add(node);
            return;
        }

        // The index must come from AddInlineNode for the same tag, or the lookup or indexer
        // throws.
        inlineNodes[tag][index] = node;
        // The count comes from the current tag's list, so tracking stops once its last slot has
        // been filled.
        int count = GetInlineNodeCount();
        if (index + 1 == count)
            this.Reset();
    }

    private void ShiftNodes(IList<Node> nodes, int index)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            Node node = nodes[i];
            if (node.NodeType == NodeType.Table)
                MoveChildNodes((Table)node, index);
            else if (node.NodeType == NodeType.Paragraph)
                FindMatchingNode((Paragraph)node, index, i);
            RestoreMovedNodes(node);
        }
    }

    private void RestoreMovedNodes(Node node)
    {
        if (!movedNodes.ContainsKey(node))
            return;

        foreach (Node movedNode in movedNodes[node])
        {
            if (!movedNodeParents.ContainsKey(movedNode))
                continue;

            CompositeNode parent = movedNodeParents[movedNode];
            // Inserting before LastChild keeps the last child in the final position. A node that
            // is already last, or has no recorded parent, stays where it is.
            if (parent != null && movedNode != parent.LastChild)
                parent.InsertBefore(movedNode, parent.LastChild);
        }
    }

    private int GetInlineNodeCount()
    {
        if (currentTag == null || !inlineNodes.ContainsKey(currentTag))
            return 0;

        return inlineNodes[currentTag].Count;
    }

    private void SaveTargetParent(Node node, Node anchor)
    {
        // Do not replace the targetNode that has already been saved.
        if (targetParent == null)
            targetParent = FindTargetParent(anchor);

        // Until Reset, every node recorded here shares the parent found for the first anchor.
        targetParents[node] = targetParent;
    }

    private bool IsParagraphRegistered(Paragraph paragraph)
    {
        foreach (Node sdt in paragraph.GetChildNodes(
            NodeType.StructuredDocumentTag, false))
        {
            if (!inlineNodes.ContainsKey(sdt))
                continue;

            IList<Node> nodes = inlineNodes[sdt];
            // A paragraph counts as registered when it is slot 0 of a child tag's list, so it is
            // never queued twice.
            if (nodes.Count > 0 && nodes[0] == paragraph)
                return true;
        }

        return false;
    }

    private static CompositeNode FindTargetParent(Node node)
    {
        for (CompositeNode parent = node.ParentNode;
            parent != null;
            parent = parent.ParentNode)
        {
            if (!parent.afry(node))
                continue;

            // Inline tags are passed over, so content lands in the first enclosing non-inline
            // ancestor. If none qualifies, the direct parent is used.
            if (parent.NodeType != NodeType.StructuredDocumentTag ||
                ((IMarkupNode)parent).cdcg() != MarkupLevel.Inline)
            {
                return parent;
            }
        }

        return node.ParentNode;
    }

    private void Reset()
    {
        currentTag = null;
        targetParent = null;
    }

    private void ReplaceMappedNode(Node newNode, Node oldNode)
    {
        // Keys are collected first because assigning values while enumerating the dictionary would
        // invalidate the enumerator.
        List<IMarkupNode> list = new List<IMarkupNode>(nodeMap.Keys.Count);
        foreach (IMarkupNode key in nodeMap.Keys)
        {
            if (nodeMap[key] == oldNode)
                list.Add(key);
        }

        foreach (IMarkupNode item in list)
            nodeMap[item] = newNode;
    }

    private void MoveChildNodes(CompositeNode target, int index)
    {
        IList<Node> nodes = this.GetNodes(index);
        if (nodes.Count == 0)
            return;

        // Only a paragraph that has been moved to another parent gives its child nodes away.
        Paragraph par = nodes[0] as Paragraph;
        if (par == null || par.ParentNode == topLevelNodes[index])
            return;

        // Copy child nodes to newly created node
        while(par.FirstChild != null && CanMoveChild(par.FirstChild, index))
        {
            target.AppendChild(par.FirstChild);
        }
    }

    /// <summary>
    /// Check if child node may be copied - it is not a StructuredDocumentTag node.
    /// But if the node content is equal to the content of current processed node, it could be copied - it means that
    /// it was created as well.
    /// Sometimes we need to copy composit Fields, which nodes aren't unique.
    /// </summary>
    /// <param name="child">The child node to check.</param>
    /// <param name="index">Index in the top-level nodes list.</param>
    /// <returns>True if the child node may be moved.</returns>
    private bool CanMoveChild(Node child, int index)
    {
        // Leaf nodes always move. Composite nodes move only if they are tags that fhga does not
        // reject.
        if ((!child.IsComposite))
            return true;

        if (child.IsComposite && child.NodeType != NodeType.StructuredDocumentTag)
            return false;

        IList<Node> nodes = this.GetNodes(index);
        return !nodes[nodes.Count - 1].fhga(child);
    }

    private IList<Node> GetNodes(int index)
    {
        Node node = topLevelNodes[index];
        // A top-level node with no inline list is treated as a one-element list.
        if (!inlineNodes.ContainsKey(node))
            return new List<Node> { node };

        return inlineNodes[node];
    }

    private Node FindMatchingNode(CompositeNode node, int index, int position)
    {
        IList<Node> nodes = null;
        Node result = null;
        for (int i = index; i < topLevelNodes.Count; i++)
        {
            nodes = this.GetNodes(i);
            // Only the first list is scanned from after the given position; later lists are
            // scanned from the start. Each scan stops at its first non-match.
            for (int j = position + 1; j < nodes.Count; j++)
            {
               bool matches = nodes[j].fhga(node);
               result = matches ? nodes[j] : result;
               if (!matches)
                    break;
            }

            position = -1;
        }

        return result;
    }

    /// <summary>
    /// Gets wrapped node.
    /// </summary>
    internal StructuredDocumentTag GetCurrentTag()
    {
        return currentTag;
    }
}
