internal sealed partial class LineSpacingCalculator
{
    private readonly IBoundsProvider boundsProvider;
    public LineSpacingCalculator(IBoundsProvider boundsProvider)
    {
        this.boundsProvider = boundsProvider;
    }
    internal LineSpacing3 ComputeLineSpacing(ParagraphBoundsGroup group, float spacing, bool exact)
    {
        LineSpacingCalculator.LayoutContext context = new LineSpacingCalculator.LayoutContext();
        context.owner = this;
        if (group == null || group.GetChildren().Count == 0)
        {
            // A null or empty group gives zero height with the Exactly rule, and the spacing is
            // passed through as the third value.
            return new LineSpacing3(0f, ZenbeMex.LineSpacingRule.Exactly, spacing, 0f);
        }
        float lineHeight = 0f;
        bool heightsDiffer = false;
        if (group.GetChildren().Count > 1)
        {
            // The start value is the first height plus the spacing, or a very large value when
            // spacing is not positive. Either way, the loop keeps the smallest gap between
            // consecutive bottoms. For example, bottoms of 10, 24 and 36 give 12.
            lineHeight = spacing > 0f ? group.GetChildren()[0].Bounds().Height + spacing : 2.1474836e+09f;
            for (int i = 0; i < group.GetChildren().Count - 1; i++)
            {
                Paragraph2 paragraph = (Paragraph2)group.GetChildren()[i];
                System.Drawing.RectangleF providedBounds = this.boundsProvider.GetBounds(paragraph);
                // The flag is set when any paragraph except the last differs in height from the
                // bounds the provider reports.
                heightsDiffer |= !MathUtil.AreEqual(paragraph.Bounds().Height, providedBounds.Height);
                float gap = group.GetChildren()[i + 1].Bounds().Bottom - paragraph.Bounds().Bottom;
                lineHeight = lineHeight < gap ? lineHeight : gap;
            }
        }
        // The Exactly rule is chosen only when exact is requested and no height differs.
        ZenbeMex.LineSpacingRule rule = !heightsDiffer & exact ? ZenbeMex.LineSpacingRule.Exactly : ZenbeMex.LineSpacingRule.AtLeast;
        float spaceAfter = spacing < 0f ? 0f : spacing;
        Paragraph2 first = (Paragraph2)group.GetChildren()[0];
        context.firstBounds = this.boundsProvider.GetBounds(first);
        float[] heights = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select<Paragraph2, float>(System.Linq.Enumerable.OfType<Paragraph2>((System.Collections.IEnumerable)group.GetChildren()), context.GetLineHeight));
        float maxHeight = System.Linq.Enumerable.Max(heights);
        float leading = 0f;
        if (group.GetChildren().Count > 1)
        {
            // With uniform heights, the line height is measured from the first top to the second
            // top, or the smaller of that and the bottom gap when not exact and the per-line
            // heights vary. The leading is the gap between the first bottom and the second top.
            if (!heightsDiffer)
            {
                if (!exact && !(lineHeight <= 0f) && !System.Linq.Enumerable.All<float>(heights, context.IsSameHeight))
                {
                    lineHeight = System.Math.Min(lineHeight, group.GetChildren()[1].Bounds().Top - context.firstBounds.Top);
                }
                else
                {
                    lineHeight = group.GetChildren()[1].Bounds().Top - context.firstBounds.Top;
                }
                leading = System.Math.Max(0f, group.GetChildren()[1].Bounds().Top - first.Bounds().Bottom);
                spaceAfter = System.Math.Max(0f, spacing - leading);
            }
            else
            {
                // With differing heights, the leading is whatever the line height exceeds the
                // first paragraph's height by.
                leading = System.Math.Max(0f, lineHeight - first.Bounds().Height);
                spaceAfter = System.Math.Max(0f, spacing - leading);
            }
            if (spacing < 0f)
            {
                spaceAfter = 0f;
                // A negative spacing is shared out across the paragraphs but cannot go below 80
                // percent. For example, a line height of 20, a maximum of 18, a spacing of -12 and
                // 3 children give max(14.4, 16), which is 16.
                lineHeight = System.Math.Max(0.8f * System.Math.Min(lineHeight, maxHeight), lineHeight + spacing / group.GetChildren().Count);
            }
        }
        else if (spacing < 0f && !context.firstBounds.IsEmpty)
        {
            // A single paragraph with negative spacing is never made shorter than the tallest line
            // height.
            lineHeight = System.Math.Max(maxHeight, spacing + first.Bounds().Height);
        }
        else if (context.firstBounds.Height >= 0.1f && first.GetInlines().Count == 0)
        {
            // The content offset counts as leading only when the content bounds are non-empty and
            // the spacing is at least 1.5 times the content height.
            if (!first.ContentBounds().IsEmpty && !(spacing < first.ContentBounds().Height * 1.5f))
            {
                leading = System.Math.Max(0f, first.Bounds().Top - first.ContentBounds().Top);
            }
            else
            {
                leading = 0f;
            }
            spaceAfter = System.Math.Max(0f, spacing - leading);
            lineHeight = context.firstBounds.Height;
        }
        return new LineSpacing3(lineHeight, rule, spaceAfter, leading);
    }
    private sealed partial class LayoutContext
    {
        /// <summary>
        /// Carries the calculator and the first paragraph's provided bounds for the GetLineHeight
        /// and IsSameHeight delegates. The bounds are assigned before the heights are mapped.
        /// </summary>
        public LineSpacingCalculator owner;
        public System.Drawing.RectangleF firstBounds;
    }
}
