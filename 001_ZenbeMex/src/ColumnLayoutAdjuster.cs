/*
 * Walks every group of every row of each section and replaces multi-line text items with their
 * individual frames when the width available to an item is much larger than the item's own width.
 * Submit passes each group to AdjustGroup, which computes the bounding box of the group's items
 * and an effective width. ShouldSplit then decides for each text item, and SplitIntoLines swaps
 * the item for its frames inside the container. AdjustItem runs the same test for a single item
 * and reports the answer without changing anything. The injected alignment resolver supplies the
 * paragraph alignment that ShouldSplit uses when the width ratio falls between two and three.
 */
using System.Drawing;
using System.Linq;
using ZenbeMex;

/// <summary>
/// Splits multi-line text items into separate items when the surrounding group is much wider than the text.
/// </summary>
internal sealed class ColumnLayoutAdjuster : IBatchSubmitter
{
    private readonly ParagraphAlignmentResolver alignmentResolver;

    public ColumnLayoutAdjuster(ParagraphAlignmentResolver alignmentResolver)
    {
        this.alignmentResolver = alignmentResolver;
    }

    public void Submit(System.Collections.Generic.IEnumerable<Section2> footnotes)
    {
        foreach (var footnote in footnotes)
        {
            foreach (var row in footnote.GetRows())
            {
                // A row with exactly one group is treated as spanning the section. The flag
                // becomes spansPart in GetEffectiveWidth and ShouldSplit.
                bool isSingleGroup = row.GetGroups().Count == (1);
                foreach (var group in row.GetGroups())
                {
                    // The section width is passed so that a group can be measured against the full
                    // section and not only against itself.
                    this.AdjustGroup(group, isSingleGroup, footnote.GetSize().Width);
                }
            }
        }
    }

    /// <summary>
    /// Returns false for a null item, a section with no rows, a missing container, a missing
    /// paragraph or a single-line paragraph. Otherwise it evaluates ShouldSplit without splitting,
    /// so the result only reports what AdjustGroup would do.
    /// </summary>
    public bool AdjustItem(TextSize footnote)
    {
        var part = footnote?.GetSection();
        var pGroup = footnote?.GetContainer();
        if (part == null || part.GetRows() == null || part.GetRows().Count == 0 || pGroup == null || footnote.GetParagraph() == null || footnote.GetParagraph().GetLines().Count == 1)
        {
            return false;
        }

        bool isSimpleShape = pGroup.Items().Count == (1);
        var partRextangle = part.GetRows()[0].GetBounds();
        // Here "spans the part" means that the first row's width is within 0.1 of the container's
        // width, not that the row has a single group as in Submit.
        bool isParentShapeEqualsPart = FloatComparer.IsWithin(partRextangle.Width, pGroup.GetBounds().Width, 0.1);
        var regionRect = AreaMath.GetBoundingBox(pGroup.Items(), (shape) => new RectangleF(shape.GetLeft(), shape.GetTop(), shape.GetWidth(), shape.GetHeight()));
        float partWidth = part.GetSize().Width;
        float maximumStringLenght = GetEffectiveWidth(isParentShapeEqualsPart, partWidth, regionRect.Width);

        return this.ShouldSplit(footnote, pGroup.GetBounds(), part.GetSize().Width, regionRect, maximumStringLenght, isParentShapeEqualsPart, isSimpleShape);
    }

    private static void SplitIntoLines(TextSize paragraph)
    {
        // Each frame of the paragraph becomes a replacement item. ToArray materializes the frames
        // before ReplaceWithItems changes the container.
        var subFootnotes = paragraph.GetParagraph().GetFrames().Select<FrameSet, TextSize>((shape) => shape).ToArray();
        paragraph.GetContainer().ReplaceWithItems(paragraph, subFootnotes);

        foreach (var subFootnote in subFootnotes)
        {
            // After the replacement, every new item is pointed at the container the original
            // paragraph belonged to.
            subFootnote.SetContainer(paragraph.GetContainer());
        }
    }

    /// <summary>
    /// Falls back to the section width only for a spanning region narrower than half the section.
    /// For example, with partWidth 400 and spansPart true, a regionWidth of 150 (less than 200)
    /// gives 400, while 250 gives 250. When not spanning, the region width is always used.
    /// </summary>
    private static float GetEffectiveWidth(bool spansPart, float partWidth, float regionWidth)
    {
        return (regionWidth >= (partWidth * 0.5f) || !spansPart) ? regionWidth : partWidth;
    }

    private void AdjustGroup(BodyGroup<Inline2> group, bool isSingleGroup, float partWidth)
    {
        bool isSimpleShape = group.Items().Count == 1;
        var regionRect = AreaMath.GetBoundingBox(group.Items(), (shape) => new RectangleF(shape.GetLeft(), shape.GetTop(), shape.GetWidth(), shape.GetHeight()));
        // Only TextSize items can be split, but every item still counts toward the bounding box
        // and the single-item check.
        var elements = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<TextSize>(group.Items()));

        if (elements.Count == 0)
        {
            return;
        }

        float effectiveWidth = GetEffectiveWidth(isSingleGroup, partWidth, regionRect.Width);

        foreach (var element in elements)
        {
            // The loop runs over the separate list built by ToList, so replacing items in the
            // group while iterating does not disturb the enumeration.
            if (ShouldSplit(element, group.GetBounds(), partWidth, regionRect, effectiveWidth, isSingleGroup, isSimpleShape))
            {
                SplitIntoLines(element);
            }
        }
    }

    private bool ShouldSplit(TextSize item, System.Drawing.RectangleF groupBounds, float partWidth, System.Drawing.RectangleF regionBounds, float availableWidth, bool spansPart, bool isSimpleShape)
    {
        // A paragraph with exactly one line has nothing to split.
        if (item.GetParagraph().GetLines().Count == 1)
            return false;

        ParagraphAlignment paragraphAlignment = this.alignmentResolver.GetAlignment(item.GetParagraph());

        // More than three times the item width splits regardless of alignment. For example,
        // available width 400 and item width 120 gives 360 < 400, so the item is split.
        if (availableWidth > item.GetSize().Width * 3)
        {
            return true;
        }

        // In the band between two and three times the item width, the outcome depends on shape,
        // alignment and indent.
        if (availableWidth > item.GetSize().Width * 2)
        {
            if (spansPart && isSimpleShape)
            {
                return true;
            }

            // Justified paragraphs with more than two lines stay whole in this band.
            if (paragraphAlignment == ParagraphAlignment.Justify && item.GetParagraph().GetLines().Count > 2)
            {
                return false;
            }

            // The region is compared with the section width when spanning, otherwise with the
            // group's bounds. Covering less than half of that width means splitting.
            if (regionBounds.Width * 2 < (spansPart ? partWidth : groupBounds.Width))
            {
                return true;
            }

            if (paragraphAlignment == ParagraphAlignment.Left || paragraphAlignment == ParagraphAlignment.Justify)
            {
                // Left or justified text is split only when its indent is more than 10 away from
                // the region's left edge, or from the right edge when the paragraph is not
                // left-anchored.
                return !FloatComparer.IsWithin((double)item.GetParagraph().GetIndent(false), (item.GetParagraph().IsLeftAnchored() ? regionBounds.Left : regionBounds.Right), 10);
            }

            return true;
        }

        // Available width of at most twice the item width keeps the item whole.
        return false;
    }
}
