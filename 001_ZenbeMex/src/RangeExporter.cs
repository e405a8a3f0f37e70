/*
 * Builds a new Document holding a copy of what a range covers. When the range has a node range
 * (fhiw), ExportNodeRange first imports the enclosing ancestors without children and then imports
 * the enumerated nodes. A map from source composites to their imported copies chooses each node's
 * parent. Otherwise the range's single node decides the path: a Document is deep-cloned, a
 * GlossaryDocument is deep-cloned into a new Document, and the other listed types are copied with
 * their ancestor chain by ExportNode. Form fields are always copied with their field nodes and
 * bookmark by ImportFormField.
 */
using System.Collections.Generic;
using ZenbeMex;
using Document = ZenbeMex.Document;
using DocumentBase = ZenbeMex.DocumentBase;
using Node = ZenbeMex.Node;

/// <summary>
/// Copies the content of a range into a new document.
/// </summary>
internal sealed class RangeExporter
{
    public RangeExporter()
    {
    }

    /// <summary>
    /// Creates a new document or glossary document that holds a copy of the nodes in <paramref name="range"/>.
    /// </summary>
    /// <param name="range">Source range.</param>
    /// <returns>New document with the copied nodes.</returns>
    internal static ZenbeMex.Document ExportRange(ZenbeMex.Range range)
    {
        // A non-null node range takes priority over the single node.
        if (range.fhiw() != null)
        {
            return ExportNodeRange(range);
        }

        ZenbeMex.Node node = range.fhix();
        ZenbeMex.NodeType nodeType = node.NodeType;
        ZenbeMex.Document result;
        // Node types not listed below make the method throw ArgumentOutOfRangeException.
        switch (nodeType)
        {
            case ZenbeMex.NodeType.Document:
                result = (ZenbeMex.Document)node.Clone(true);
                break;
            case ZenbeMex.NodeType.GlossaryDocument:
                result = CloneGlossary((ZenbeMex.BuildingBlocks.GlossaryDocument)node, true);
                break;
            case ZenbeMex.NodeType.Any:
            case ZenbeMex.NodeType.Section:
            case ZenbeMex.NodeType.Body:
            case ZenbeMex.NodeType.HeaderFooter:
            case ZenbeMex.NodeType.Table:
            case ZenbeMex.NodeType.Row:
            case ZenbeMex.NodeType.Cell:
            case ZenbeMex.NodeType.Paragraph:
            case ZenbeMex.NodeType.BookmarkStart:
            case ZenbeMex.NodeType.BookmarkEnd:
            case ZenbeMex.NodeType.MoveFromRangeStart:
            case ZenbeMex.NodeType.MoveFromRangeEnd:
            case ZenbeMex.NodeType.MoveToRangeStart:
            case ZenbeMex.NodeType.MoveToRangeEnd:
            case ZenbeMex.NodeType.GroupShape:
            case ZenbeMex.NodeType.Shape:
            case ZenbeMex.NodeType.Comment:
            case ZenbeMex.NodeType.Footnote:
            case ZenbeMex.NodeType.Run:
            case ZenbeMex.NodeType.FieldStart:
            case ZenbeMex.NodeType.FieldSeparator:
            case ZenbeMex.NodeType.FieldEnd:
            case ZenbeMex.NodeType.FormField:
            case ZenbeMex.NodeType.SpecialChar:
            case ZenbeMex.NodeType.SmartTag:
            case ZenbeMex.NodeType.StructuredDocumentTag:
            case ZenbeMex.NodeType.BuildingBlock:
            case ZenbeMex.NodeType.CommentRangeStart:
            case ZenbeMex.NodeType.CommentRangeEnd:
            case ZenbeMex.NodeType.OfficeMath:
            case ZenbeMex.NodeType.SubDocument:
            case ZenbeMex.NodeType.System:
            case ZenbeMex.NodeType.Null:
                result = ExportNode(node);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        return result;
    }

    private static ZenbeMex.Document CloneGlossary(ZenbeMex.BuildingBlocks.GlossaryDocument glossary, bool isCloneChildren)
    {
        // The glossary copy is attached to a new Document created with DocumentOptions.djan;
        // isCloneChildren decides whether its content is copied or only the container.
        return new ZenbeMex.Document(DocumentOptions.djan)
        {
            GlossaryDocument = (ZenbeMex.BuildingBlocks.GlossaryDocument)glossary.Clone(isCloneChildren)
        };

    }

    private static ZenbeMex.Document ExportNode(ZenbeMex.Node node)
    {
        // The owning document is cloned without children and the node's ancestors are rebuilt
        // inside it; an owning document of any other type gives null.
        ZenbeMex.NodeType documentType = node.Document.NodeType;
        ZenbeMex.Document result;
        switch (documentType)
        {
            case ZenbeMex.NodeType.Document:
                result = (ZenbeMex.Document)node.Document.Clone(false);
                ImportAncestors(result, node);
                break;
            case ZenbeMex.NodeType.GlossaryDocument:
                result = CloneGlossary((ZenbeMex.BuildingBlocks.GlossaryDocument)node.Document, false);
                // For a glossary, the ancestors go under the new GlossaryDocument, not the
                // Document that wraps it.
                ImportAncestors(result.GlossaryDocument, node);
                break;
            default:
                result = null;
                break;
        }

        return result;
    }

    private static ZenbeMex.Document ExportNodeRange(ZenbeMex.Range range)
    {
        NodeRange nodeRange = range.fhiw();
        System.Collections.Generic.Dictionary<ZenbeMex.CompositeNode, ZenbeMex.CompositeNode> map;

        ZenbeMex.Document source = (ZenbeMex.Document)nodeRange.GetDocument();
        ZenbeMex.Document result = (ZenbeMex.Document)source.Clone(false);
        map = new System.Collections.Generic.Dictionary<ZenbeMex.CompositeNode, ZenbeMex.CompositeNode>();
        // The source document maps to its clone, so nodes directly under it find their parent.
        map.Add(source, result);

        ZenbeMex.CompositeNode lastComposite;
        ZenbeMex.Node startParent = FindStartParent(nodeRange);
        // Starts as the node at the range's end point; when the end is not inside the range, the
        // first pass replaces it with the last node enumerated.
        ZenbeMex.Node lastNode = nodeRange.EndPoint().dczu();
        UniqueSet<ZenbeMex.NodeType> compositeTypes = new UniqueSet<ZenbeMex.NodeType>();
        foreach (ZenbeMex.Node node in range)
        {
            if (!nodeRange.IsEndInside())
            {
                lastNode = node;
            }

            // Records the composite node types in the range other than paragraphs and structured
            // document tags; CollectAncestors uses them as stop types.
            if (node.NodeType != ZenbeMex.NodeType.Paragraph &&
                node.NodeType != ZenbeMex.NodeType.StructuredDocumentTag &&
                node.IsComposite &&
                !compositeTypes.ehts(node.NodeType))
            {
                compositeTypes.Add(node.NodeType);
            }
        }

        // Ancestors of the first node's container are imported without children, outermost first,
        // each registered in map so later nodes attach beneath their copies.
        foreach (ZenbeMex.Node ancestor in CollectAncestors(startParent, compositeTypes))
        {
            ImportMapped(ancestor, result, false, map);
        }

        bool isDeep = false;
        lastComposite = null;
        // After a composite is imported with children, following nodes for which
        // fgzg(lastComposite) holds are skipped, so content carried by that deep import is not
        // added again.
        foreach (ZenbeMex.Node node in range)
        {
            if (!isDeep || !node.fgzg(lastComposite))
            {
                ZenbeMex.CompositeNode composite = node as ZenbeMex.CompositeNode;
                bool isDeepClone;
                // A composite is imported with children when lastNode does not satisfy fgzg for
                // it, or when lastNode is its last child. A composite that is itself lastNode is
                // copied without children unless the end lies inside the range. Non-composites are
                // never imported with children here.
                if (composite != null && (lastNode != composite || nodeRange.IsEndInside()))
                {
                    isDeepClone = !lastNode.fgzg(composite) || composite.LastChild == lastNode;
                }
                else
                {
                    isDeepClone = false;
                }

                isDeep = isDeepClone;
                ImportMapped(node, result, isDeep, map);
                if (node.IsComposite && isDeep)
                {
                    lastComposite = composite;
                }
            }
        }

        return result;
    }

    private static void ImportAncestors(ZenbeMex.DocumentBase target, ZenbeMex.Node node)
    {
        // HeaderFooter, plus Body added by CollectAncestors, ends the upward skip for nodes whose
        // fgzp() is ekjc.
        UniqueSet<ZenbeMex.NodeType> stopTypes = new UniqueSet<ZenbeMex.NodeType>();
        stopTypes.Add(ZenbeMex.NodeType.HeaderFooter);
        System.Collections.Generic.Stack<ZenbeMex.Node> ancestors = CollectAncestors(node, stopTypes);
        ZenbeMex.CompositeNode parent = target;
        // Pops from the outermost ancestor down, and each imported composite becomes the parent of
        // the next. Only the original node is imported with children. Example: a run in a
        // paragraph in a body in a section, with no ekjc nodes, imports section, body, paragraph,
        // then the run with children.
        while (ancestors.Count != 0)
        {
            ZenbeMex.Node current = ancestors.Pop();
            ZenbeMex.Node imported = ImportNode(target, current, current == node, parent);
            parent = (imported.IsComposite ? (ZenbeMex.CompositeNode)imported : null);
        }
    }

    private static ZenbeMex.Node ImportNode(
      ZenbeMex.DocumentBase target,
      ZenbeMex.Node node,
      bool isImportChildren,
      ZenbeMex.CompositeNode parent)
    {
        ZenbeMex.Node imported;
        // Form fields are never imported alone; ImportFormField copies the surrounding field nodes
        // and bookmark and returns the imported form field.
        if (node.NodeType == ZenbeMex.NodeType.FormField)
        {
            imported = ImportFormField(target, (ZenbeMex.Fields.FormField)node, parent);
        }
        else
        {
            imported = target.ImportNode(node, isImportChildren, ZenbeMex.ImportFormatMode.KeepSourceFormatting);
            parent.AppendChild(imported);
        }

        return imported;
    }

    private static ZenbeMex.Node ImportFormField(ZenbeMex.DocumentBase target, ZenbeMex.Fields.FormField formField, ZenbeMex.CompositeNode parent)
    {
        ZenbeMex.Fields.FieldStart fieldStart = formField.ffnp().Start;
        ZenbeMex.Node current;
        ZenbeMex.BookmarkStart bookmarkStart = formField.ffnr();
        ZenbeMex.BookmarkEnd bookmarkEnd = null;
        if (bookmarkStart != null)
        {
            ZenbeMex.Bookmark bookmark = new ZenbeMex.Bookmark(bookmarkStart);
            bookmarkEnd = bookmark.BookmarkEnd;
        }

        bool hasBookmarkStart = false;
        bool hasBookmarkEnd = false;
        ZenbeMex.Node importedFormField = null;
        // Copies the siblings from the field start onward without children, stopping before the
        // first FieldEnd, which is then imported with children. The flags note whether the form
        // field's bookmark start and end were among the copied siblings.
        for (current = fieldStart; current != null && current.NodeType != ZenbeMex.NodeType.FieldEnd; current = current.NextSibling)
        {
            ZenbeMex.Node imported = target.ImportNode(current, false);
            parent.AppendChild(imported);
            if (current == formField)
            {
                importedFormField = imported;
            }

            hasBookmarkStart |= current == bookmarkStart;
            hasBookmarkEnd |= current == bookmarkEnd;
        }

        if (current != null)
        {
            parent.AppendChild(target.ImportNode(current, true));
        }

        // A bookmark start not copied above is added through fgzc when the grandparent's ajjh
        // accepts the imported node; otherwise it is inserted right before the imported form
        // field.
        if (bookmarkStart != null && !hasBookmarkStart)
        {
            ZenbeMex.Node importedStart = target.ImportNode(bookmarkStart, false);
            if (parent.ParentNode.ajjh(importedStart))
            {
                parent.fgzc(importedStart);
            }
            else
            {
                parent.InsertBefore(importedStart, importedFormField);
            }
        }

        // A bookmark end not copied above is appended after the field nodes.
        if (bookmarkEnd != null && !hasBookmarkEnd)
        {
            parent.AppendChild(target.ImportNode(bookmarkEnd, false));
        }

        // Null when the form field is not among the siblings reached before a FieldEnd.
        return importedFormField;
    }

    private static ZenbeMex.Node FindStartParent(NodeRange nodeRange)
    {
        // Moves to the first node of the range; an empty range gives null. The loop below climbs
        // past structured document tags, so the returned container is never one.
        NodeEnumerator enumerator = new NodeEnumerator(nodeRange);
        enumerator.MoveNextNode();
        if (enumerator.GetCursor() == null)
        {
            return null;
        }

        ZenbeMex.Node parent = enumerator.GetCursor().dczu().ParentNode;
        for (; parent.NodeType == ZenbeMex.NodeType.StructuredDocumentTag; parent = parent.ParentNode)
        {
        }

        return parent;
    }

    private static void ImportMapped(
      ZenbeMex.Node node,
      ZenbeMex.Document target,
      bool isImportChildren,
      System.Collections.Generic.Dictionary<ZenbeMex.CompositeNode, ZenbeMex.CompositeNode> map)
    {
        // Prefers the mapped copy of the direct parent. Otherwise it walks up to the nearest
        // mapped ancestor whose ajjh accepts the node, and parent stays null if none is found.
        ZenbeMex.CompositeNode parent = map.ContainsKey(node.ParentNode) ? map[node.ParentNode] : null;
        if (parent == null)
        {
            for (ZenbeMex.CompositeNode ancestor = node.ParentNode; ancestor != null; ancestor = ancestor.ParentNode)
            {
                if (map.ContainsKey(ancestor) && ancestor.ajjh(node))
                {
                    parent = map[ancestor];
                    break;
                }
            }
        }

        parent = ImportNode(target, node, isImportChildren, parent) as ZenbeMex.CompositeNode;
        // Only composites imported without children are mapped, since their children are imported
        // one by one later; Dictionary.Add throws if one is mapped twice.
        if (!isImportChildren && parent != null)
        {
            ZenbeMex.CompositeNode sourceComposite = (ZenbeMex.CompositeNode)node;
            map.Add(sourceComposite, parent);
        }
    }

    /// <summary>
    /// Pushes the node and then its ancestors, so popping yields the outermost first. A Document or
    /// GlossaryDocument ends the walk and is never pushed. Body is added to the caller's own
    /// stopTypes set.
    /// </summary>
    private static System.Collections.Generic.Stack<ZenbeMex.Node> CollectAncestors(ZenbeMex.Node node, UniqueSet<ZenbeMex.NodeType> stopTypes)
    {
        System.Collections.Generic.Stack<ZenbeMex.Node> ancestors = new System.Collections.Generic.Stack<ZenbeMex.Node>();
        ZenbeMex.Node current = node;
        stopTypes.Add(ZenbeMex.NodeType.Body);
        while (current != null && current.NodeType != ZenbeMex.NodeType.Document && current.NodeType != ZenbeMex.NodeType.GlossaryDocument)
        {
            ancestors.Push(current);
            // For an ekjc node the parents in between are skipped up to the nearest ancestor of a
            // stop type; if there is none, current becomes null and the walk ends.
            if (current.fgzp() == NodeKind5.ekjc)
            {
                while ((current = current.ParentNode) != null && !stopTypes.ehts(current.NodeType))
                {
                }
            }
            else
            {
                current = current.ParentNode;
            }
        }

        return ancestors;
    }
}
