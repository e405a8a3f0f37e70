/*
 * Extends pil to format paragraphs reached from an inline, merging into each node's format the
 * properties its paragraph holds under key 128. When a range spans more than one paragraph, it
 * also reformats the paragraph returned by fhft for each paragraph inside the range.
 * CreateNodeFormat is where both paths meet: ApplyParagraphLinks reaches it through
 * ApplyNodeFormat.
 */
using ZenbeMex;

internal sealed class InlineParagraphFormatter : pil
{
    internal InlineParagraphFormatter(Inline inline)
        : base(inline.fgfd((ContentKey)0), new int[] { 265 })
    {
    }

    protected override void ApplyParagraphLinks(NodeRange range)
    {
        base.ApplyParagraphLinks(range);
        Paragraph linked;
        // Nothing extra is done unless the start lies in a paragraph and the end lies in a
        // different one; a range inside one paragraph stops after the base call.
        Paragraph startParagraph = NodeFilter2.ehsc(range.StartCursor().bhvd(), NodeType.Paragraph) as Paragraph;
        if (startParagraph == null)
        {
            return;
        }
        Paragraph endParagraph = NodeFilter2.ehsc(range.EndCursor().bhvd(), NodeType.Paragraph) as Paragraph;
        if (ReferenceEquals(startParagraph, endParagraph))
        {
            return;
        }
        foreach (Node node in range)
        {
            if (node.NodeType == NodeType.Paragraph)
            {
                linked = (Paragraph)((Paragraph)node).fhft(NodeType.Paragraph);
                if (linked != null)
                {
                    linked.fhli(this.ApplyNodeFormat(linked.fhlv(), linked));
                }
            }
        }
    }

    protected override PropertyBag4 CreateNodeFormat(PropertyBag4 format, Node node)
    {
        PropertyBag4 result = base.CreateNodeFormat(format, node);
        PropertyBag4 nodeFormat = GetNodeFormat(node);
        result.eekx((BorderStyleTarget)nodeFormat);
        return result;
    }

    /// <summary>
    /// Chooses how to read the key-128 format by node type: paragraphs read their own, shapes, runs
    /// and special characters ask their paragraph host, and structured document tags fill a new bag
    /// through RunFormatChecker using their enclosing paragraph. Any other node type throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static PropertyBag4 GetNodeFormat(Node node)
    {
        NodeType nodeType = node.NodeType;
        PropertyBag4 format;
        if (nodeType == NodeType.Paragraph)
        {
            format = ((Paragraph)node).fhli((ContentKey)128);
        }
        else if (nodeType == NodeType.Shape || nodeType == NodeType.Run || nodeType == NodeType.SpecialChar)
        {
            format = ((IParagraphHost)node).ResolveParagraph((ContentKey)128);
        }
        else if (nodeType == NodeType.StructuredDocumentTag)
        {
            ZenbeMex.Markup.StructuredDocumentTag tag = (ZenbeMex.Markup.StructuredDocumentTag)node;
            format = new PropertyBag4();
            RunFormatChecker.aejq(tag.Document, (Paragraph)tag.GetAncestor(NodeType.Paragraph), tag.fhbn(), format, (ContentKey)128);
        }
        else
        {
            throw new System.ArgumentOutOfRangeException();
        }
        // Applied to every format returned, whichever branch produced it.
        format.bedi(50);
        return format;
    }

    private PropertyBag4 ApplyNodeFormat(PropertyBag4 format, Node node)
    {
        PropertyBag4 result = CreateNodeFormat(format, node);
        // The result is written back into the source format through eekw, with keys 40 and 30
        // passed along.
        format.eekw((BorderStyleTarget)result, new int[] { 40, 30 });
        return result;
    }
}
