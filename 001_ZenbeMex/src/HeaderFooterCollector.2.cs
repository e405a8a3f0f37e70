/*
 * Moves inline objects out of header and footer content into run sequences. For each source and
 * each header or footer type, it clears the shared anchors list and visits the content of each
 * layout context, recursing into the segments of label groups. VisitInlineObject records every
 * anchor met during that visit. Each anchor is then detached from its container and added to a
 * sequence built for it.
 */
using System.Collections.Generic;
internal sealed partial class HeaderFooterCollector : NodeVisitor, IRangeWriter2
{
    private readonly IFontMeasurer measurer;
    /// <summary>
    /// Reused across header and footer entries, so it is cleared before each collection pass.
    /// </summary>
    private readonly List<TextAnchor> anchors;

    public HeaderFooterCollector(IFontMeasurer fontMeasurer)
    {
        measurer = fontMeasurer;
        anchors = new List<TextAnchor>();
    }

    public void WriteRange(IEnumerable<ContentSource2> sources)
    {
        foreach (ContentSource2 source in sources)
        {
            ZenbeMex.HeaderFooterType type;
            IReadOnlyList<LayoutContext8> contexts;
            ParagraphBoundsGroup group;
            foreach (KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent> entry in source.GetHeaderFooters())
            {
                type = entry.Key;
                contexts = entry.Value.GetContexts();
                anchors.Clear();
                CollectAnchors(contexts);
                if (anchors.Count > 0)
                {
                    // The bounds group is created only when at least one anchor was found, and one
                    // group serves every anchor of that entry.
                    group = CreateBoundsGroup(source, type);
                    for (int i = 0; i < anchors.Count; i++)
                    {
                        TextAnchor anchor = anchors[i];
                        RunSequence sequence = CreateRunSequence(group, type, anchor);
                        // The anchor is detached before it is added, so it ends up in only the new
                        // sequence; the null check covers anchors that have no container.
                        anchor.Container()?.Remove2(anchor);
                        sequence.AddCollection(anchor);
                    }
                }
            }
        }
    }

    public override void VisitInlineObject(TextAnchor anchor)
    {
        anchors.Add(anchor);
        base.VisitInlineObject(anchor);
    }

    private void CollectAnchors(IReadOnlyList<LayoutContext8> contexts)
    {
        foreach (LayoutContext8 context in contexts)
        {
            // Contexts without content are skipped.
            if (context.GetContent() != null)
            {
                LabelGroup labelGroup = context as LabelGroup;
                if (labelGroup != null)
                {
                    foreach (ConnectorSegment segment in labelGroup.GetSegments())
                    {
                        IReadOnlyList<LayoutContext8> nested = segment.GetContexts();
                        CollectAnchors(nested);
                    }

                    // Label groups are handled only through their segments; their own content is
                    // not visited.
                    continue;
                }

                context.GetContent().Accept(this);
            }
        }
    }
}
