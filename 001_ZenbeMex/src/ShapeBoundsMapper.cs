/*
 * Matches hyperlink ranges to laid-out elements by geometry. AttachRanges stores the ranges and
 * visits a paragraph group, tagging each run that a range covers. AssignRangesToRects sets each
 * image's alt text from the applicable ranges that cover it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class ShapeBoundsMapper : NodeVisitor
{
    private List<HyperlinkData> ranges;

    public ShapeBoundsMapper()
    {
    }

    public override void ApplyToNode(RunFormatting node)
    {
        // The address and IsInternal flag of the covering range go to SetLanguageTag and
        // SetNoProofing; runs with no match are left as they were.
        HyperlinkData range = FindRange(node.EffectiveBounds(), ranges);
        if (range != null)
        {
            node.SetLanguageTag(range.GetAddress());
            node.SetNoProofing(range.IsInternal());
        }
        base.ApplyToNode(node);
    }

    internal void AttachRanges(ParagraphBoundsGroup group, IEnumerable<HyperlinkData> hyperlinks)
    {
        if (group == null || hyperlinks == null)
            return;

        ranges = hyperlinks.ToList();
        // An empty list skips the visit entirely.
        if (ranges.Count == 0)
            return;

        group.Accept(this);
    }

    internal void AssignRangesToRects(IReadOnlyCollection<FloatingImage> images, IReadOnlyCollection<HyperlinkData> hyperlinks)
    {
        if (hyperlinks == null || images == null || !hyperlinks.Any() || !images.Any())
            return;

        List<HyperlinkData> candidates = hyperlinks.Where(IsApplicable).ToList();
        foreach (FloatingImage image in images)
        {
            HyperlinkData range = FindRange(image.Bounds(), candidates);
            // An image with no covering range gets null alt text.
            image.SetAltText(range?.GetAddress());
        }
    }

    private static HyperlinkData FindRange(RectangleF bounds, List<HyperlinkData> candidates)
    {
        // FindLast makes the later range win where several cover the same bounds.
        return candidates.FindLast(candidate => Covers(candidate, bounds));
    }
}
