/*
 * Copies the nodes of a field's result, or of an include-text field's range, into a target
 * document during a comparison. The nodes are first flattened into a list, then each is placed by
 * markup kind. Paragraphs go through ImportParagraph, which imports each source paragraph once and
 * may also split off a section; solid nodes go next to the reference node and inline nodes before
 * it. Every clone gets the target document, start-marker revision entries from the importer's
 * author and date, and style and list ids remapped through the importer. Tail helpers mark
 * existing nodes with end markers and flag the importer as changed.
 */
using System;

/// <summary>
/// Helper methods for cloning nodes.
/// </summary>
internal static partial class DocumentNodeCopier
{
    internal static bool IsPlainTextOrDate(ZenbeMex.Markup.StructuredDocumentTag sdt)
    {
        return sdt.SdtType == ZenbeMex.Markup.SdtType.PlainText || sdt.SdtType == ZenbeMex.Markup.SdtType.Date;
    }

    /// <summary>
    /// Helper method for cloning a range of nodes (including the given boundaries).
    /// </summary>
    internal static void RefreshFieldNodes(ZenbeMex.Fields.Field fld, ZenbeMex.Node refNode, ComparisonOptions importer)
    {
        // After each node, an inline reference node with a previous sibling is stepped back to
        // that sibling, so the next node is placed relative to it.
        System.Collections.Generic.List<ZenbeMex.Node> nodes = GetFieldNodes(fld);
        foreach (ZenbeMex.Node node in nodes)
        {
            switch (GetMarkupKind(node))
            {
                case NodeKind2.Solid:
                    AppendNodeTo(CloneNodeForContext(node, importer, true), node, refNode, importer);
                    break;
                case NodeKind2.Node:
                    ImportParagraph(node, refNode, importer);
                    break;
                case NodeKind2.Inline:
                    // Header/footer nodes of inline kind are skipped.
                    if (node.NodeType != ZenbeMex.NodeType.HeaderFooter)
                        InsertInline(node, refNode, importer);
                    break;
                default:
                    DebugTrace.ThrowForNode(node);
                    break;
            }

            if (GetMarkupKind(refNode) == NodeKind2.Inline && refNode.PreviousSibling != null)
                refNode = refNode.PreviousSibling;
        }
    }

    /// <summary>
    /// Helper method for cloning a range of nodes (including the given boundaries).
    /// </summary>
    internal static ZenbeMex.Node ProcessFieldNodes(ZenbeMex.Fields.Field fld, ZenbeMex.Node refNode, ComparisonOptions importer)
    {
        // r stays null until the first solid node is placed. From then on it holds the node after
        // that clone, and later solid nodes go through InsertNodeAt at r.
        ZenbeMex.Node r = null;
        ZenbeMex.Node result = null;

        foreach (var node in GetFieldNodes(fld))
        {
            switch (GetMarkupKind(node))
            {
                case NodeKind2.Node:
                    ZenbeMex.Node target = r ?? refNode;
                    result = ImportParagraph(node, target, importer);

                    // When the node after target is a Body, the paragraph ended its section.
                    // target becomes the new refNode and r is reset, so the next solid node
                    // starts a fresh placement.
                    if (GetNextNode(target).NodeType == ZenbeMex.NodeType.Body)
                    {
                        refNode = target;
                        r = null;
                    }

                    break;
                case NodeKind2.Solid:
                    result = r == null ? CloneAndInsert(node, refNode, importer, true) : InsertNodeAt(node, r, importer);
                    if (r == null)
                        r = GetNextNode(result);
                    break;
                default:
                    DebugTrace.ThrowForNode(node);
                    break;
            }
        }

        // Returns the last placed node, or null for an empty list.
        return result;
    }

    internal static ZenbeMex.Node CloneAndInsert(ZenbeMex.Node startNode, ZenbeMex.Node endNode, ComparisonOptions importer, bool keepComments)
    {
        // keepComments is passed as the deep-clone flag.
        ZenbeMex.Node result = CloneNodeForContext(startNode, importer, keepComments);

        AttachClone(result, startNode, endNode, importer);
        return result;
    }
    internal static ZenbeMex.Node InsertNodeAt(ZenbeMex.Node startNode, ZenbeMex.Node refNode, ComparisonOptions importer)
    {
        switch (GetMarkupKind(startNode))
        {
            case NodeKind2.Node:
                return ImportParagraph(startNode, refNode, importer);
            case NodeKind2.Inline:
                return InsertInline(startNode, refNode, importer);
            case NodeKind2.Solid:
                // Imports and appends the node.
                ZenbeMex.Node node = CloneNodeForContext(startNode, importer, true);
                AppendNodeTo(node, startNode, refNode, importer);
                return node;
            default:
                DebugTrace.ThrowForNode(startNode);
                return null;
        }
    }

    /// <summary>
    /// Appends the specified node to a parent node based on its markup level.
    /// </summary>
    /// <param name="oldNode"> Used for additional info for special cases, e.g. SDT node. </param>
    /// <param name="parentNode">The node to which the new node will get appended.</param>
    /// <param name="node"> The node to append.</param>
    internal static ZenbeMex.Node AppendNodeTo(ZenbeMex.Node node, ZenbeMex.Node oldNode, ZenbeMex.Node parentNode, ComparisonOptions importer)
    {
        // Placement depends on the parent's kind. The node goes before a solid parent, as the last
        // child of a paragraph, or, for an inline parent, inside the paragraph imported for
        // oldNode.
        switch (GetMarkupKind(parentNode))
        {
            case NodeKind2.Solid:
                return parentNode.InsertBeforeSelf(node);
            case NodeKind2.Node:
                return ((ZenbeMex.Paragraph)parentNode).AppendChild(node);
            case NodeKind2.Inline:
                return ImportParagraph(oldNode, parentNode, importer).AppendChild(node);
            default:
                DebugTrace.ThrowForNode(parentNode);
                return null;
        }
    }

    internal static ZenbeMex.Node CloneNodeForContext(ZenbeMex.Node node, ComparisonOptions importer, bool isImportChildren)
    {
        // The clone is assigned to the target document first, then marked and remapped.
        ZenbeMex.Node result = node.Clone(isImportChildren);
        result.SetDocument((ZenbeMex.DocumentBase)importer.GetTargetDocument());

        // With footnotes ignored, a footnote clone gets one start marker on itself and its content
        // is left unmarked; otherwise the whole subtree is marked.
        if (importer.Options.IgnoreFootnotes && result.NodeType == ZenbeMex.NodeType.Footnote)
            SetHeadMarker((IBoundedLayout)result, importer.GetTargetDocument().GetRevisionInfo());
        else
            MarkHeads(result, importer.GetTargetDocument().GetRevisionInfo());

        RemapNodeProperties(result, importer);

        return result;
    }

    internal static ZenbeMex.Node InsertAfter(ZenbeMex.Node insertNode, ZenbeMex.Node refNode, ComparisonOptions importer)
    {
        // insertNode is an existing node. It receives end markers first, then a deep clone of
        // refNode is placed after it.
        CopyNodeOrFootnote(insertNode, importer);

        ZenbeMex.Node importedNode = CloneNodeForContext(refNode, importer, true);
        insertNode.InsertAfterSelf(importedNode);

        return importedNode;
    }

    internal static ZenbeMex.Node InsertBefore(ZenbeMex.Node insertNode, ZenbeMex.Node refNode, ComparisonOptions importer)
    {
        // Same as InsertAfter, but the clone of refNode goes before insertNode.
        CopyNodeOrFootnote(insertNode, importer);

        ZenbeMex.Node importedNode = CloneNodeForContext(refNode, importer, true);
        insertNode.InsertBeforeSelf(importedNode);

        return importedNode;
    }

    /// <summary>
    /// Adds an end marker to the note only and flags the importer as changed; CopyFootnoteStart is
    /// the start-marker counterpart.
    /// </summary>
    internal static void CopyFootnoteContent(IBoundedLayout note, ComparisonOptions importer)
    {
        SetTailMarker(note, importer.GetTargetDocument().GetRevisionInfo());

        importer.SetChanged(true);
    }

    internal static void CopyFootnoteStart(IBoundedLayout note, ComparisonOptions importer)
    {
        SetHeadMarker(note, importer.GetTargetDocument().GetRevisionInfo());

        importer.SetChanged(true);
    }

    /// <summary>
    /// Marks the whole subtree with start markers, then flags the importer as changed.
    /// </summary>
    internal static void CopyNodeToContext(ZenbeMex.Node node, ComparisonOptions importer)
    {
        MarkHeads(node, importer.GetTargetDocument().GetRevisionInfo());

        importer.SetChanged(true);
    }

    internal static void CopyNodeOrFootnote(ZenbeMex.Node node, ComparisonOptions importer)
    {
        if (importer.Options.IgnoreFootnotes && node.NodeType == ZenbeMex.NodeType.Footnote)
            CopyFootnoteContent((IBoundedLayout)node, importer);
        else
            MarkTails(node, importer);
    }

    internal static ZenbeMex.Node GetNextNode(ZenbeMex.Node node)
    {
        // Returns the next sibling, descending to its first leaf when it is a non-comment
        // composite, or returns the parent when there is no sibling. Comments are returned whole.
        ZenbeMex.Node sibling = node.NextSibling;
        if (sibling == null)
            return node.ParentNode;

        return sibling.IsComposite && sibling.NodeType != ZenbeMex.NodeType.Comment ? GetFirstLeaf(sibling) : sibling;
    }

    /// <summary>
    /// Helper method for cloning a range of nodes (including the given boundaries).
    /// </summary>
    internal static void UpdateFieldParagraphs(ZenbeMex.Fields.Field fld, ComparisonOptions importer)
    {
        System.Collections.Generic.List<ZenbeMex.Node> nodes = GetFieldNodes(fld);

        foreach (var node in nodes)
        {
            // Paragraphs get only their own end marker, without recursion or setting the changed
            // flag; other nodes are marked recursively through MarkTails.
            if (node.NodeType == ZenbeMex.NodeType.Paragraph)
                SetTailMarker((IBoundedLayout)node, importer.GetTargetDocument().GetRevisionInfo());
            else
                MarkTails(node, importer);
        }
    }

    internal static void SyncXmlMapping(
        ZenbeMex.Markup.StructuredDocumentTag sdt,
        ZenbeMex.Markup.StructuredDocumentTag baseSdt, ComparisonOptions importer)
    {
        // A removed mapping on the base tag clears the mapping on this tag.
        if (baseSdt.XmlMapping.IsRemoved())
            sdt.XmlMapping.ClearMapping();
        else
        {
            ZenbeMex.Markup.CustomXmlPartCollection customXmlParts = importer.GetTargetDocument().CustomXmlParts;

            string newGuid = sdt.XmlMapping.StoreItemId;
            // The base tag's part is cloned into the target collection only when the lookup by
            // this tag's store item id finds nothing and the base tag has a part.
            if ((customXmlParts.GetById(newGuid) == null) && (baseSdt.XmlMapping.CustomXmlPart != null))
            {
                ZenbeMex.Markup.CustomXmlPart customXmlPart = baseSdt.XmlMapping.CustomXmlPart.Clone();
                customXmlParts.Add(customXmlPart);
            }

            // When the tag resolves a part, the mapped text is set from the tag's current text.
            if (sdt.XmlMapping.CustomXmlPart != null)
                sdt.XmlMapping.UpdateMappedText(sdt.GetText());
        }
    }

    private static void SetHeadMarker(IBoundedLayout layout, TrackedChangeInfo author)
    {
        // Each marker carries the revision author and date of the target document.
        layout.Head(new CloneableEntry(FieldMarkerType.Start, author.GetAuthor(), author.GetDate()));
    }

    private static void SetTailMarker(IBoundedLayout layout, TrackedChangeInfo author)
    {
        layout.Tail(new CloneableEntry(FieldMarkerType.End, author.GetAuthor(), author.GetDate()));
    }

    private static void MarkHeads(ZenbeMex.Node node, TrackedChangeInfo author)
    {
        var layout = node as IBoundedLayout;
        if (layout != null)
            SetHeadMarker(layout, author);

        if (!node.IsComposite)
            return;

        // Cells are not marked as nodes; their children are marked directly instead. Comment
        // subtrees get no start markers.
        foreach (ZenbeMex.Node child in ((ZenbeMex.CompositeNode)node).GetChildNodes(ZenbeMex.NodeType.Any, false))
        {
            if (child.NodeType == ZenbeMex.NodeType.Cell)
            {
                foreach (ZenbeMex.Node paragraph in ((ZenbeMex.Tables.Cell)child).GetChildNodes(ZenbeMex.NodeType.Any, false))
                    MarkHeads(paragraph, author);
            }
            else if (child.NodeType != ZenbeMex.NodeType.Comment)
                MarkHeads(child, author);
        }
    }

    private static void MarkTails(ZenbeMex.Node node, ComparisonOptions importer)
    {
        var layout = node as IBoundedLayout;
        if (layout != null)
            CopyFootnoteContent(layout, importer);

        if (node.IsComposite)
        {
            // Unlike MarkHeads, this also marks comments, and each bounded node flags the importer
            // as changed.
            foreach (ZenbeMex.Node child in ((ZenbeMex.CompositeNode)node).GetChildNodes(ZenbeMex.NodeType.Any, false))
            {
                if (child.NodeType == ZenbeMex.NodeType.Cell)
                {
                    foreach (ZenbeMex.Node paragraph in ((ZenbeMex.Tables.Cell)child).GetChildNodes(ZenbeMex.NodeType.Any, false))
                        MarkTails(paragraph, importer);
                }
                else
                    MarkTails(child, importer);
            }
        }
    }

    /// <summary>
    /// Given a range of boundary nodes (FieldStart, FieldEnd), returns a continuous
    /// list of nodes from start to end.
    /// </summary>
    private static System.Collections.Generic.List<ZenbeMex.Node> GetFieldNodes(ZenbeMex.Fields.Field fld)
    {
        // Get the boundaries of the field contents.
        NodeRange sectionOfNodes = fld.Type == ZenbeMex.Fields.FieldType.FieldIncludeText ? fld.GetIncludeTextRange() : fld.GetResultRange();

        // Example with paragraphs P(r1, r2) and Q(s1): the list is r1, r2, P, s1, Q. GetNextNode
        // climbs to the parent after the last child and descends to the first leaf of the next
        // sibling.
        var nodeList = new System.Collections.Generic.List<ZenbeMex.Node>();
        var node = sectionOfNodes.StartCursor().GetNode();
        while (true)
        {
            // Body, section and header/footer nodes are walked through but not listed.
            if (node.NodeType != ZenbeMex.NodeType.Body && node.NodeType != ZenbeMex.NodeType.Section && node.NodeType != ZenbeMex.NodeType.HeaderFooter)
                nodeList.Add(node);

            // The loop ends only when the range's end node is reached.
            if (node == sectionOfNodes.EndCursor().GetNode())
                break;

            ZenbeMex.Node nextSibling = node.NextSibling;
            // A non-descendable sibling (table, math, header/footer) is taken whole; any other
            // sibling goes through GetNextNode, which may descend into it.
            node = nextSibling != null && !IsDescendable(nextSibling.NodeType) ? nextSibling : GetNextNode(node);
        }

        // For include-text fields, the field end node is appended after the range.
        if (fld.Type == ZenbeMex.Fields.FieldType.FieldIncludeText)
            nodeList.Add(fld.End);

        return nodeList;
    }

    private static bool IsDescendable(ZenbeMex.NodeType nodeType)
    {
        switch (nodeType)
        {
            case ZenbeMex.NodeType.Table:
            case ZenbeMex.NodeType.OfficeMath:
            case ZenbeMex.NodeType.HeaderFooter:
                return false;
        }

        return true;
    }

    private static void RemapNodeProperties(ZenbeMex.Node node, ComparisonOptions importer)
    {
        // Children are remapped before the node itself.
        if (node.IsComposite)
        {
            foreach (ZenbeMex.Node child in ((ZenbeMex.CompositeNode)node).GetChildNodes(ZenbeMex.NodeType.Any, false))
                RemapNodeProperties(child, importer);
        }

        switch (node.NodeType)
        {
            case ZenbeMex.NodeType.Row:
                var row = (ZenbeMex.Tables.Row)node;
                RemapProperty(row.GetRowAttributes(), 4005, importer);
                break;
            case ZenbeMex.NodeType.Paragraph:
                var par = (ZenbeMex.Paragraph)node;
                RemapProperty(par.GetParagraphAttributes(), 1000, importer);
                RemapProperty(par.GetRunAttributes(), 50, importer);
                // List id zero is left as is; any other id is mapped through StyleUtil.MapListId.
                if (par.GetParagraphAttributes().GetListId() != 0)
                    par.GetParagraphAttributes().SetListId(StyleUtil.MapListId(0, par.GetParagraphAttributes().GetListId(), importer));
                break;
            default:
                var nd = node as IParagraphHost;
                // Any other node that exposes an item store with key 50 gets that style id
                // remapped.
                if (nd != null && ((IItemStore)nd).GetItem(50) != null)
                    ((IItemStore)nd).SetItem(50, importer.MapStyleId((int)((IItemStore)nd).GetItem(50)));
                break;
        }
    }

    private static void RemapProperty(PropertyCollection properties, int key, ComparisonOptions importer)
    {
        object propertyValue = properties[key];
        // A missing (null) property is left unset.
        if (propertyValue != null)
            properties.SetValue(key, importer.MapStyleId((int)propertyValue));
    }

    private static void AttachParagraph(ZenbeMex.Paragraph appendableNode, ZenbeMex.Node headerFooterNode)
    {
        NodeKind2 nodeType = GetMarkupKind(headerFooterNode);
        switch (nodeType)
        {
            case NodeKind2.Node:
                ZenbeMex.Paragraph oldNode = (ZenbeMex.Paragraph)headerFooterNode;
                // For an anchor paragraph, all its children move into the new paragraph, which is
                // then inserted before the now empty original.
                while (oldNode.HasChildNodes)
                    appendableNode.AppendChild(oldNode.FirstChild);

                oldNode.InsertBeforeSelf(appendableNode);
                break;
            case NodeKind2.Solid:
                ZenbeMex.Paragraph prs = (ZenbeMex.Paragraph)headerFooterNode.GetAncestor(ZenbeMex.NodeType.Paragraph);

                prs.InsertBeforeSelf(appendableNode);
                // Climbs to the anchor's ancestor that is a direct child of the enclosing
                // paragraph, then moves runs from the paragraph's start up to that ancestor into
                // the new paragraph.
                while (headerFooterNode.ParentNode != prs)
                    headerFooterNode = headerFooterNode.ParentNode;

                appendableNode.MoveRunsFrom(prs.FirstChild, headerFooterNode, appendableNode.LastChild);
                break;
            case NodeKind2.Inline:
                headerFooterNode.InsertBeforeSelf(appendableNode);
                break;
            default:
                DebugTrace.ThrowForNode(headerFooterNode);
                break;
        }
    }

    private static void AttachSection(ZenbeMex.Section prs, ZenbeMex.Paragraph appendedNode, ZenbeMex.Node savingParentNode)
    {
        ZenbeMex.Section section = (ZenbeMex.Section)savingParentNode.GetAncestor(ZenbeMex.NodeType.Section);
        ZenbeMex.Node child = appendedNode;
        // Climbs to the direct child of the old section's body that contains the new paragraph.
        // The body content from the start up to that child moves into the new section, which is
        // inserted before the old one.
        while (child.ParentNode != section.Body)
            child = child.ParentNode;

        prs.Body.MoveNodesFrom(section.Body.FirstChild, child, null);
        prs.Body.AppendChild(appendedNode);
        section.InsertBeforeSelf(prs);
    }

    /// <summary>
    /// Identifies the markup level of the node.
    /// </summary>
    private static NodeKind2 GetMarkupKind(ZenbeMex.Node node)
    {
        // A MarkupNode of Inline level maps to Solid and any other level to Inline. A paragraph is
        // Node. Structured tags and other nodes are Solid for Text kind and Inline otherwise.
        if (node is StructuredTagNode)
        {
            return ((StructuredTagNode)node).Tag().GetNodeKind() != NodeKind8.Text ? NodeKind2.Inline : NodeKind2.Solid;
        }

        if (node is MarkupNode)
        {
            return ((MarkupNode)node).Level != ZenbeMex.Markup.MarkupLevel.Inline ? NodeKind2.Inline : NodeKind2.Solid;
        }

        if (node.NodeType == ZenbeMex.NodeType.Paragraph)
            return NodeKind2.Node;

        return node.GetNodeKind() != NodeKind8.Text ? NodeKind2.Inline : NodeKind2.Solid;
    }

    private static ZenbeMex.Paragraph ImportParagraph(ZenbeMex.Node footnoteStart, ZenbeMex.Node standardNode, ComparisonOptions importer)
    {
        NodeComparer currentNode = importer.NodeStack.Peek();
        // A non-paragraph source uses the current paragraph of the comparer on top of the
        // importer's node stack.
        ZenbeMex.Paragraph footnoteParagraph = footnoteStart.NodeType == ZenbeMex.NodeType.Paragraph ? (ZenbeMex.Paragraph)footnoteStart : currentNode.GetCurrentParagraph();

        // Each source paragraph is imported once; later calls return the same clone from
        // ImportedNodes.
        if (importer.ImportedNodes.ContainsKey(footnoteParagraph))
            return (ZenbeMex.Paragraph)importer.ImportedNodes[footnoteParagraph];

        // A shallow clone, registered before it is attached.
        ZenbeMex.Paragraph startPara = (ZenbeMex.Paragraph)CloneNodeForContext(footnoteParagraph, importer, false);
        importer.ImportedNodes.Add(footnoteParagraph, startPara);
        AttachParagraph(startPara, standardNode);

        // A paragraph that ends its section also gets a shallow clone of that section with a new
        // empty body, which takes the preceding content.
        if (footnoteParagraph.IsEndOfSection)
        {
            ZenbeMex.Section startSection = (ZenbeMex.Section)CloneNodeForContext(footnoteParagraph.ParentSection, importer, false);
            startSection.AppendChild(new ZenbeMex.Body(importer.GetTargetDocument()));
            AttachSection(startSection, startPara, standardNode);
            importer.ImportedNodes.Add(footnoteParagraph.ParentSection, startSection);
        }

        return startPara;
    }

    private static ZenbeMex.Node InsertInline(ZenbeMex.Node node, ZenbeMex.Node refNode, ComparisonOptions importer)
    {
        ZenbeMex.Node importedNode = CloneNodeForContext(node, importer, true);

        // A Text-kind anchor is replaced by its paragraph, so the clone goes before the paragraph
        // rather than inside it.
        if (refNode.GetNodeKind() == NodeKind8.Text)
            refNode = refNode.GetAncestor(ZenbeMex.NodeType.Paragraph);

        // DebugTrace.ThrowForNode is called when the anchor's parent cannot accept the clone.
        if (!refNode.ParentNode.CanInsert(importedNode))
            DebugTrace.ThrowForNode(refNode);

        refNode.InsertBeforeSelf(importedNode);
        return importedNode;
    }

    private static ZenbeMex.Node GetFirstLeaf(ZenbeMex.Node node)
    {
        // Follows first children down to the first node that has no children.
        if (node.IsComposite && ((ZenbeMex.CompositeNode)node).HasChildNodes)
            return GetFirstLeaf(((ZenbeMex.CompositeNode)node).FirstChild);

        return node;
    }
}
