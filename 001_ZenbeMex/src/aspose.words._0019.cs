/*
 * Resolves a StructureRange into sibling start and end nodes under one common parent, and answers
 * questions about how that range lines up with structured document tags (SDTs). The constructor
 * builds a lag for each end, taken from pzd.ResolveTag or built directly from the range's cbvb and
 * cbvc nodes, and then calls Resolve. Resolve picks the raw endpoints, lifts them to siblings
 * under their common ancestor, trims and skips boundary-type nodes, and stores the results. The
 * public predicates read only this stored state and the range, so they are valid once the
 * constructor returns.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class SdtRangeResolver
{
    private readonly StructureRange rangeSource;
    /// <summary>
    /// Start sibling under commonParent after Resolve; the predicates test it against SDT node
    /// types.
    /// </summary>
    private Node startNode;
    private Node endNode;
    private CompositeNode commonParent;
    /// <summary>
    /// Leaf-level endpoints from ComputeStart and ComputeEnd; Resolve may later replace them with
    /// startNode or endNode.
    /// </summary>
    private Node resolvedStart;
    private Node resolvedEnd;
    private readonly lag startTag;
    private readonly lag endTag;

    internal SdtRangeResolver(StructureRange range)
    {
        this.rangeSource = range;
        this.startTag = pzd.ResolveTag((Node)range.cbvb(), true) ?? new lag((Node)range.cbvb(), true);
        this.endTag = pzd.ResolveTag((Node)range.cbvc(), false) ?? new lag((Node)range.cbvc(), true);
        // Resolve runs last because it reads both tags; every getter below depends on the fields
        // it sets.
        this.Resolve();
    }

    /// <summary>
    /// Returns false at once unless StartNode is an SDT; otherwise climbs from tag and reports
    /// whether the climb reaches StartNode.
    /// </summary>
    internal bool IsStartSdtBoundary(StructuredDocumentTag tag)
    {
        if (this.StartNode().NodeType != NodeType.StructuredDocumentTag)
        {
            return false;
        }
        // Each step moves to the parent SDT. The climb goes on only while the parent is an SDT and
        // the fgzc, fgzh, fgzg and fgza checks against the range's cbvb node allow it; a null tag
        // also ends it.
        while (tag != null && tag != this.StartNode() && ((tag.fgzc() == null || this.RangeSource().cbvb().fgzh() == tag || this.RangeSource().cbvb().fgzg(tag)) && (tag.ParentNode.NodeType == NodeType.StructuredDocumentTag && (!tag.fgza(this.RangeSource().cbvb()) || this.RangeSource().cbvb().fgzg(tag)))))
        {
            tag = (StructuredDocumentTag)tag.ParentNode;
        }
        return tag == this.StartNode();
    }

    /// <summary>
    /// Mirror of IsStartSdtBoundary for the end side: it climbs from tag toward EndNode and uses
    /// the range's cbvc node and the fgzh and fgza checks.
    /// </summary>
    internal bool IsEndSdtBoundary(StructuredDocumentTag tag)
    {
        if (this.EndNode().NodeType != NodeType.StructuredDocumentTag)
        {
            return false;
        }
        while (tag != null && tag != this.EndNode() && tag.ParentNode.NodeType == NodeType.StructuredDocumentTag && ((tag.fgzh() == null || this.RangeSource().cbvc().fgzc() == tag || this.RangeSource().cbvc().fgzg(tag)) && tag.fgza(this.RangeSource().cbvc())))
        {
            tag = (StructuredDocumentTag)tag.ParentNode;
        }
        return tag == this.EndNode();
    }

    /// <summary>
    /// If EndNode is the paragraph itself, the answer is true. A non-composite EndNode that does
    /// not match gives false.
    /// </summary>
    internal bool IsEndParagraph(Paragraph paragraph)
    {
        if (this.EndNode() == paragraph)
        {
            return true;
        }
        if (!this.EndNode().IsComposite)
        {
            return false;
        }
        List<Node> paragraphs = ((CompositeNode)this.EndNode()).GetChildNodes(NodeType.Paragraph, true).fhao();
        // The scan runs from last to first, and the first paragraph for which fgza holds decides.
        // For paragraphs [A, B, C], where C fails and B passes, the result is paragraph == B and A
        // is never checked. If none pass, the result is false.
        for (int i = paragraphs.Count - 1; i >= 0; i--)
        {
            Node node = paragraphs[i];
            if (node.fgza(this.RangeSource().cbvc()))
            {
                return node == paragraph;
            }
        }
        return false;
    }

    /// <summary>
    /// The order matters: raw endpoints, then sibling lifting, trimming of the start and end,
    /// boundary skipping, storing, and finally the re-anchoring of the resolved endpoints.
    /// </summary>
    private void Resolve()
    {
        this.SetResolvedStart(this.ComputeStart());
        this.SetResolvedEnd(this.ComputeEnd());
        Node first = this.ResolvedStart();
        Node last = this.ResolvedEnd();
        Node ancestor;
        if (first != last)
        {
            // Node.fgzf gives the common ancestor; null means the endpoints share none, which
            // throws.
            ancestor = Node.fgzf(first, last);
            if (ancestor == null)
            {
                throw new System.InvalidOperationException(global::StringTable2.Lookup(-2076672128));
            }
            if (first != ancestor)
            {
                // Walks up until first is a direct child of the ancestor, so that first and last
                // become siblings.
                for (; first.ParentNode != ancestor; first = first.ParentNode)
                {
                }
            }
            if (last != ancestor)
            {
                for (; last.ParentNode != ancestor; last = last.ParentNode)
                {
                }
            }
        }
        Node node;
        // The start sibling is dropped in favour of its next sibling only when the walk from
        // ResolvedStart reaches it. The walk passes only nodes whose fgzh is null and whose parent
        // is not a paragraph with a header/footer link. It is skipped when first and last coincide
        // or when first's subtree holds such a link.
        if (this.ResolvedStart().fgzg(first) && last != first && !this.ContainsHeaderFooterLink(first))
        {
            node = this.ResolvedStart();
            for (; node != first && (node.fgzh() == null && (node.ParentNode.NodeType != NodeType.Paragraph || !this.HasHeaderFooterLink(node.ParentNode))); node = node.ParentNode)
            {
            }
            if (node == first)
            {
                first = first.NextSibling;
            }
        }
        // Same idea for the end: reaching last through nodes whose fgzc is null moves last to its
        // previous sibling.
        if (this.ResolvedEnd().fgzg(last) && last != first && !this.ContainsHeaderFooterLink(last))
        {
            node = this.ResolvedEnd();
            for (; node != last && node.fgzc() == null; node = node.ParentNode)
            {
            }
            if (node == last)
            {
                last = last.PreviousSibling;
            }
        }
        node = first;
        // Skips boundary-type siblings forward, but never past last. For first = X (boundary) → Y
        // → last = Z, first becomes Y. If every node up to last is boundary-type, first stays
        // unchanged.
        for (; NodeUtils.HasBoundaryType(node) && node != last; node = node.NextSibling)
        {
        }
        if (node != last)
        {
            first = node;
        }
        node = last;
        for (; NodeUtils.HasBoundaryType(node) && node != first; node = node.PreviousSibling)
        {
        }
        if (node != first)
        {
            last = node;
        }
        this.SetStartNode(first);
        this.SetEndNode(last);
        // After lifting, first's parent is the common ancestor, which is why commonParent is read
        // from first.
        this.SetCommonParent(first.ParentNode);
        // When fgza holds, ResolvedStart is re-anchored to StartNode and then descends through
        // FirstChild to its deepest first leaf.
        if (this.ResolvedStart().fgza(this.StartNode()))
        {
            this.SetResolvedStart(this.StartNode());
            while (this.ResolvedStart().IsComposite && ((CompositeNode)this.ResolvedStart()).HasChildNodes)
            {
                this.SetResolvedStart(((CompositeNode)this.ResolvedStart()).FirstChild);
            }
        }
        // ResolvedEnd becomes EndNode only when it lies neither at nor inside EndNode and
        // EndNode.fgza(ResolvedEnd) holds.
        if (!NodeUtils.IsSameOrContained(this.ResolvedEnd(), this.EndNode()) && this.EndNode().fgza(this.ResolvedEnd()))
        {
            this.SetResolvedEnd(this.EndNode());
        }
    }

    /// <summary>
    /// Depth-first search that stops at the first node with a header/footer link.
    /// </summary>
    private bool ContainsHeaderFooterLink(Node node)
    {
        if (this.HasHeaderFooterLink(node))
        {
            return true;
        }
        if (!node.IsComposite)
        {
            return false;
        }
        foreach (Node child in (CompositeNode)node)
        {
            if (this.ContainsHeaderFooterLink(child))
            {
                return true;
            }
        }
        return false;
    }

    private bool HasHeaderFooterLink(Node node)
    {
        IHeaderFooterLinks links = node as IHeaderFooterLinks;
        if (links == null)
        {
            return false;
        }
        // A backward range reads ddoi and a forward range reads ddoh; a non-null result counts as
        // a link. Nodes that do not implement IHeaderFooterLinks never count.
        return (this.IsBackward() ? links.ddoi() : links.ddoh()) != null;
    }

    /// <summary>
    /// Without cnvk, cnvi is used. It is returned as is if cnvj is set or the node has a boundary
    /// type. Otherwise the first next sibling found while climbing ancestors is returned, with cnvi
    /// as the fallback when none exists up to the root.
    /// </summary>
    private Node ComputeStart()
    {
        if (this.startTag.cnvk() == null)
        {
            Node node = this.startTag.cnvi();
            if (this.startTag.cnvj() || NodeUtils.HasBoundaryType(node))
            {
                return node;
            }
            while (node != null && node.NextSibling == null)
            {
                node = node.ParentNode;
            }
            if (node == null)
            {
                return this.startTag.cnvi();
            }
            return node.NextSibling;
        }
        // With cnvn false, cnvk is chosen when cnvm is Start; with cnvn true, cnvk is chosen when
        // cnvm is End. Every other case gives cnvl.
        if (!(this.startTag.cnvn() ? this.startTag.cnvm() == BoundaryKind.End : this.startTag.cnvm() == BoundaryKind.Start))
        {
            return this.startTag.cnvl();
        }
        return this.startTag.cnvk();
    }

    /// <summary>
    /// Mirror of ComputeStart: it climbs for a previous sibling. With cnvn false it keeps cnvk for
    /// End, and with cnvn true it keeps cnvk for Start.
    /// </summary>
    private Node ComputeEnd()
    {
        if (this.endTag.cnvk() == null)
        {
            Node node = this.endTag.cnvi();
            if (this.endTag.cnvj() || NodeUtils.HasBoundaryType(node))
            {
                return node;
            }
            while (node != null && node.PreviousSibling == null)
            {
                node = node.ParentNode;
            }
            if (node == null)
            {
                return this.endTag.cnvi();
            }
            return node.PreviousSibling;
        }
        if (!(this.endTag.cnvn() ? this.endTag.cnvm() == BoundaryKind.Start : this.endTag.cnvm() == BoundaryKind.End))
        {
            return this.endTag.cnvl();
        }
        return this.endTag.cnvk();
    }

    internal bool CanExpandSelection()
    {
        // IsSameSdtSelection and IsWholeSdtSelected have identical bodies, so this equals either
        // one alone.
        return this.IsSameSdtSelection() && this.IsWholeSdtSelected();
    }

    internal bool ShouldIncludeStart()
    {
        if (this.IsWholeSdtSelected())
        {
            return true;
        }
        if (!this.IsStartInsideSdt())
        {
            return false;
        }
        // For a start inside an SDT, the start is excluded only when the end sits at its tag node,
        // is not closed, and the common parent is an SDT.
        return !this.IsEndAtTag() || this.IsEndSdtClosed() || !this.IsParentSdt();
    }

    internal bool IsWholeSdtSelected()
    {
        return this.IsParentSdt() && this.IsEndAtTag() && !this.IsEndSdtClosed();
    }

    internal bool ShouldIncludeEnd()
    {
        if (this.IsWholeSdtSelected())
        {
            return true;
        }
        if (this.IsEndAtTag() && this.IsEndSdtClosed())
        {
            return true;
        }
        // The third case covers an end that is not closed where the range's cbvc node satisfies
        // fgzg against EndNode.
        if (!this.IsEndSdtClosed() && this.RangeSource().cbvc().fgzg(this.EndNode()))
        {
            return true;
        }
        return false;
    }

    internal bool IsEndInsideSdt()
    {
        // True only when the start is inside an SDT and the end both sits at its tag node and is
        // closed.
        return this.IsStartInsideSdt() && this.IsEndAtTag() && this.IsEndSdtClosed();
    }

    internal bool IsSameSdtSelection()
    {
        return this.IsParentSdt() && this.IsEndAtTag() && !this.IsEndSdtClosed();
    }

    internal bool ShouldExtendEnd()
    {
        if (this.IsSameSdtSelection())
        {
            return true;
        }
        // Also true when EndNode is itself an SDT taken directly from the end tag's cbvk.
        return this.EndNode().NodeType == NodeType.StructuredDocumentTag && this.IsEndAtTag();
    }

    internal StructureRange RangeSource()
    {
        return this.rangeSource;
    }

    internal bool IsBackward()
    {
        return this.RangeSource().cbvf();
    }

    internal Node StartNode()
    {
        return this.startNode;
    }

    private void SetStartNode(Node node)
    {
        this.startNode = node;
    }

    internal Node EndNode()
    {
        return this.endNode;
    }

    private void SetEndNode(Node node)
    {
        this.endNode = node;
    }

    internal CompositeNode CommonParent()
    {
        return this.commonParent;
    }

    private void SetCommonParent(CompositeNode node)
    {
        this.commonParent = node;
    }

    internal Node ResolvedStart()
    {
        return this.resolvedStart;
    }

    private void SetResolvedStart(Node node)
    {
        this.resolvedStart = node;
    }

    internal Node ResolvedEnd()
    {
        return this.resolvedEnd;
    }

    private void SetResolvedEnd(Node node)
    {
        this.resolvedEnd = node;
    }

    internal bool IsSdtParent()
    {
        return this.IsParentSdt();
    }

    private bool IsParentSdt()
    {
        // Reads commonParent, which is null until Resolve has run.
        return this.CommonParent().NodeType == NodeType.StructuredDocumentTag;
    }

    /// <summary>
    /// All three conditions must hold: StartNode is an SDT, cbvb.fgzg(StartNode) holds, and cbvb's
    /// parent is an SDT.
    /// </summary>
    private bool IsStartInsideSdt()
    {
        if (this.StartNode().NodeType != NodeType.StructuredDocumentTag)
        {
            return false;
        }
        if (!this.RangeSource().cbvb().fgzg(this.StartNode()))
        {
            return false;
        }
        if (this.RangeSource().cbvb().ParentNode.NodeType != NodeType.StructuredDocumentTag)
        {
            return false;
        }
        return true;
    }

    private bool IsEndAtTag()
    {
        // True when lifting and trimming left EndNode equal to the end tag's cbvk node.
        return this.endTag.cnvk() == this.EndNode();
    }

    /// <summary>
    /// Requires EndNode to be an SDT with cbvc.fgzg(EndNode). It is then closed if cbvc's parent is
    /// an SDT or cbvc.eeiy() equals default(uct).
    /// </summary>
    private bool IsEndSdtClosed()
    {
        if (this.EndNode().NodeType != NodeType.StructuredDocumentTag)
        {
            return false;
        }
        if (!this.RangeSource().cbvc().fgzg(this.EndNode()))
        {
            return false;
        }
        if (this.RangeSource().cbvc().ParentNode.NodeType == NodeType.StructuredDocumentTag)
        {
            return true;
        }
        if (this.RangeSource().cbvc().eeiy() == default(uct))
        {
            return true;
        }
        return false;
    }
}
