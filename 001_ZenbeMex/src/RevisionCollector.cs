/*
 * Collects the document nodes touched while accepting or rejecting revisions, sorted into separate
 * lists by node type. It also records structured document tags with their containing tag and an
 * included flag. One constructor takes an explicit revision list, and the other takes a revision
 * type and turns revision mode on. Callers add nodes as they go and read the lists back
 * afterwards; setting a current node may also compute a selection range from its viewport.
 */
using ZenbeMex;
using ZenbeMex.Markup;
using System;
using System.Collections.Generic;
internal sealed partial class RevisionCollector
{
    private NodeRange3 selection;
    private readonly IList<Revision> revisions;
    private readonly bool revisionMode;
    private readonly bool accepting;
    private readonly RevisionType revisionType;
    private Node currentNode;
    private readonly List<Node> customNodes = new List<Node>();
    private readonly List<Node> paragraphs = new List<Node>();
    private readonly List<Node> rows = new List<Node>();
    private readonly List<Node> cells = new List<Node>();
    private readonly List<Node> tables = new List<Node>();
    private readonly List<Node> sdtNodes = new List<Node>();
    private readonly Dictionary<StructuredDocumentTag, SdtState> sdtStates = new Dictionary<StructuredDocumentTag, SdtState>();
    private readonly List<StructuredDocumentTag> sdtTags = new List<StructuredDocumentTag>();
    /// <summary>
    /// List mode: revisionType keeps its default value.
    /// </summary>
    internal RevisionCollector(IList<Revision> revisions, bool accepting)
    {
        this.revisions = revisions;
        revisionMode = false;
        this.accepting = accepting;
    }
    /// <summary>
    /// Revision mode: the revisions field is not assigned here and stays null.
    /// </summary>
    internal RevisionCollector(bool accepting, RevisionType revisionType)
    {
        revisionMode = true;
        this.accepting = accepting;
        this.revisionType = revisionType;
    }
    internal RevisionCollector Clone()
    {
        // The copy uses the list constructor, so it is in list mode with the same revision list.
        // Lists and tag states are copied entry by entry into new collections, while currentNode
        // and the selection start unset.
        RevisionCollector clone = new RevisionCollector(GetRevisions(), IsAccepting());
        clone.customNodes.AddRange(customNodes);
        clone.paragraphs.AddRange(paragraphs);
        clone.cells.AddRange(cells);
        clone.rows.AddRange(rows);
        clone.tables.AddRange(tables);
        clone.sdtNodes.AddRange(sdtNodes);
        foreach (KeyValuePair<StructuredDocumentTag, SdtState> item in sdtStates)
        {
            clone.sdtStates.Add(item.Key, item.Value);
        }
        clone.sdtTags.AddRange(sdtTags);
        return clone;
    }
    internal void AddNode(Node node)
    {
        // A node already present is ignored, so each node appears at most once in its list.
        if (ContainsNode(node))
        {
            return;
        }
        switch (node.NodeType)
        {
            case NodeType.Paragraph:
                paragraphs.Add(node);
                return;

            case NodeType.Cell:
                cells.Add(node);
                return;

            case NodeType.Row:
                rows.Add(node);
                return;

            case NodeType.Table:
                tables.Add(node);
                return;

            case NodeType.StructuredDocumentTag:
                sdtNodes.Add(node);
                return;
        }
        // Other node types are kept only when they implement IParagraphHost; anything else throws
        // InvalidOperationException.
        if (node is IParagraphHost)
        {
            customNodes.Add(node);
            return;
        }
        throw new InvalidOperationException(StringTable.GetString(1247368742));
    }
    internal bool ContainsNode(Node node)
    {
        switch (node.NodeType)
        {
            case NodeType.Paragraph:
                return paragraphs.Contains(node);

            case NodeType.Cell:
                return cells.Contains(node);

            case NodeType.Row:
                return rows.Contains(node);

            case NodeType.Table:
                return tables.Contains(node);

            case NodeType.StructuredDocumentTag:
                return sdtNodes.Contains(node);
        }
        if (node is IParagraphHost)
        {
            return customNodes.Contains(node);
        }
        // Unsupported types are reported as absent instead of throwing.
        return false;
    }
    internal void AddSdtState(StructuredDocumentTag parent, StructuredDocumentTag tag, bool included)
    {
        // The first state recorded for a tag wins; later calls for the same tag are ignored.
        if (!sdtStates.ContainsKey(tag))
        {
            sdtStates.Add(tag, new SdtState(parent, included));
        }
    }
    internal bool IsSdtIncluded(StructuredDocumentTag tag)
    {
        // Searches by parent, not by key: returns the included flag of the first state whose
        // parent is tag, in dictionary enumeration order, and false if none matches.
        foreach (SdtState value in sdtStates.Values)
        {
            if (value.GetParent() == tag)
            {
                return value.IsIncluded();
            }
        }
        return false;
    }
    internal List<StructuredDocumentTag> GetSdtChildren(StructuredDocumentTag parent)
    {
        List<StructuredDocumentTag> list = new List<StructuredDocumentTag>();
        foreach (KeyValuePair<StructuredDocumentTag, SdtState> item in sdtStates)
        {
            // Keeps the tags recorded under this parent that are not descendants of it, then
            // orders them with TagComparer.
            if (item.Value.GetParent() == parent && !item.Key.IsDescendantOf(parent))
            {
                list.Add(item.Key);
            }
        }
        TagComparer.Sort(list);
        return list;
    }
    internal bool ContainsNonMatchingChild(Node node, bool skipFiltered)
    {
        if (!node.IsComposite)
        {
            // A node that is not composite has no children to check.
            return false;
        }
        Node child = ((CompositeNode)node).FirstChild;
        while (child != null)
        {
            // Returns true on the first descendant that implements IBoundedLayout and was not
            // added; with skipFiltered set, skippable descendants are passed over.
            if ((!(NodeFilter2.IsSkippable(child) && skipFiltered)) && child is IBoundedLayout && !ContainsNode(child))
            {
                return true;
            }
            child = child.NextPreOrder(node);
        }
        return false;
    }
    internal Node GetCurrentNodeValue()
    {
        return currentNode;
    }
    internal void SetCurrentNode(Node node)
    {
        currentNode = node;
        // A selection is computed only for an IViewport with bounds or a clip, and whether a clip
        // is present is passed to FindRange. Any other node clears the selection.
        SetSelection((node is IViewport viewport && (viewport.GetBounds() != null || viewport.GetClip() != null)) ? NodeFinder.FindRange(node, viewport.GetClip() != null) : null);
    }
    internal NodeRange3 GetSelection()
    {
        return selection;
    }
    private void SetSelection(NodeRange3 value)
    {
        selection = value;
    }
    internal IList<Node> GetCustomNodes()
    {
        return customNodes;
    }
    internal IList<Node> GetParagraphs()
    {
        return paragraphs;
    }
    internal IList<Node> GetRows()
    {
        return rows;
    }
    internal IList<Node> GetCells()
    {
        return cells;
    }
    internal IList<Node> GetTables()
    {
        return tables;
    }
    internal IList<Node> GetSdtNodes()
    {
        return sdtNodes;
    }
    internal IList<StructuredDocumentTag> GetSdtTags()
    {
        return sdtTags;
    }
    internal IList<StructuredDocumentTag> GetDistinctSdtTags()
    {
        List<StructuredDocumentTag> list = new List<StructuredDocumentTag>();
        // Each distinct parent is collected once, in dictionary enumeration order.
        foreach (SdtState value in sdtStates.Values)
        {
            if (!list.Contains(value.GetParent()))
            {
                list.Add(value.GetParent());
            }
        }
        return list;
    }
    internal IList<Revision> GetRevisions()
    {
        return revisions;
    }
    internal bool IsRevisionMode()
    {
        return revisionMode;
    }
    internal bool IsAccepting()
    {
        return accepting;
    }
    internal RevisionType GetRevisionType()
    {
        return revisionType;
    }
    private sealed partial class TagComparer : IComparer<StructuredDocumentTag>
    {
    }
    private sealed partial class SdtState
    {
        private readonly StructuredDocumentTag parent;
        private readonly bool included;
        internal SdtState(StructuredDocumentTag parent, bool included)
        {
            this.parent = parent;
            this.included = included;
        }
    }
}
