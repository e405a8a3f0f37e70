/// <summary>
/// Moves a node range into a field, targeting the field's end node, through a composite merger: a
/// range adapter with escape options chosen from the field type, a tracking handler, and the
/// field's own merger. A missing range, a range at a structure boundary and a single-node range are
/// all left alone.
/// </summary>
internal sealed class FieldContentUpdater : FieldVisitorBase2
{
    private readonly NodeRange range;
    internal FieldContentUpdater(ZenbeMex.Fields.Field field, NodeRange range) : base(field)
    {
        this.range = range;
    }
    protected override void ApplyField()
    {
        if (range == null)
        {
            return;
        }
        if (range.IsAtStructureBoundary() || range.IsSingleNodeRange())
        {
            return;
        }
        EscapeOptions options = EscapeOptions.None;
        // Quote escaping is off for types that IsQuoteOrShape accepts, and IF escaping is off for
        // types that IsIfField accepts. Nested escaping is on only for types that IsNotIfField
        // rejects.
        options = OptionsFactory.SetQuoteEscaping(options, !FieldRules.IsQuoteOrShape(GetField().Type));
        options = OptionsFactory.SetIfEscaping(options, !FieldRules.IsIfField(GetField().Type));
        options = OptionsFactory.SetNestedEscaping(options, !FieldRules.IsNotIfField(GetField().Type));
        CompositeProcessor merger = new CompositeProcessor(new INodeMerger[]
        {
            new RangeVisitorAdapter(range, options),
            new TrackingNodeHandler(),
            GetField().GetNodeMerger()
        });
        // The split must run before the move and the merge after it, so that the moved nodes land
        // in the clone that holds the field end.
        ZenbeMex.Paragraph splitParagraph = SplitEndParagraph();
        NodeMover.MoveRange(range, GetField().End, merger, null, false, ImportFlags.FieldUpdate);
        MergeEndParagraph(splitParagraph);
    }
    /// <summary>
    /// Returns null, which makes the later merge do nothing, when start and end share a parent or
    /// the end is not in a paragraph. Otherwise it moves every child into a shallow clone inserted
    /// after the paragraph and returns the emptied original.
    /// </summary>
    private ZenbeMex.Paragraph SplitEndParagraph()
    {
        if ((object)GetField().Start.ParentNode == (object)GetField().End.ParentNode)
        {
            return null;
        }
        if (GetField().End.ParentNode.NodeType != ZenbeMex.NodeType.Paragraph)
        {
            return null;
        }
        ZenbeMex.Paragraph endParagraph = (ZenbeMex.Paragraph)GetField().End.ParentNode;
        ZenbeMex.Paragraph clone = (ZenbeMex.Paragraph)endParagraph.Clone(false);
        clone.MoveChildren(endParagraph.FirstChild, null, null);
        endParagraph.InsertAfterSelf(clone);
        return endParagraph;
    }
    /// <summary>
    /// Pulls all children back from the clone, now the end's parent, into the original paragraph.
    /// It then copies the clone's paragraph and run attributes onto the original and removes the
    /// clone.
    /// </summary>
    private void MergeEndParagraph(ZenbeMex.Paragraph paragraph)
    {
        if (paragraph == null)
        {
            return;
        }
        ZenbeMex.Paragraph endParagraph = (ZenbeMex.Paragraph)GetField().End.ParentNode;
        paragraph.MoveChildren(endParagraph.FirstChild, null, null);
        paragraph.ApplyAttributes(endParagraph.GetParagraphAttributes());
        paragraph.ApplyAttributes(endParagraph.GetRunAttributes());
        endParagraph.Remove();
    }
}
