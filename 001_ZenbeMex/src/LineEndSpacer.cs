/*
 * Appends padding to the paragraphs of layout nodes whose lines end unevenly. The candidate nodes
 * are every TypeTagNode reached from the given sources through GetLayoutContexts. NeedsSpacing
 * selects nodes by comparing the spread of several per-paragraph measures against five average
 * character widths. InsertSpacing then adds a space run or a line-break run to the end of each
 * paragraph except the last, based on how far the paragraph's right edge falls short of the node's
 * right edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class LineEndSpacer : IRangeWriter2
{
    public LineEndSpacer()
    {
    }

    public void WriteRange(IEnumerable<ContentSource2> sources)
    {
        // Both arrays are built before any node is changed. All NeedsSpacing checks therefore see
        // the layout as it was before runs were added.
        foreach (var node in sources.SelectMany(GetLayoutContexts).OfType<TypeTagNode>().ToArray().Where(NeedsSpacing).ToArray())
        {
            InsertSpacing(node);
        }
    }

    private static bool NeedsSpacing(TypeTagNode node)
    {
        var paragraphs = node.GetLayoutInfo().GetParagraphs().Where(IsMeasuredParagraph).ToArray();
        // With fewer than two measured paragraphs there is no spread to compare.
        if (paragraphs.Length <= 1) { return false; }

        float width = paragraphs.Average(GetCharWidth);
        float minStart = paragraphs.Min(GetStartForMin);
        // Each test uses five average character widths as the threshold. For example, with a width
        // of 6, the start values may spread by at most 30, while the end and offset values must
        // each spread by at least 30.
        if (paragraphs.Max(GetStartForMax) - minStart > width * 5f) { return false; }
        float minEnd = paragraphs.Min(GetEndForMin);
        if (paragraphs.Max(GetEndForMax) - minEnd < width * 5f) { return false; }
        float minOffset = paragraphs.Min(GetOffsetForMin);
        if (paragraphs.Max(GetOffsetForMax) - minOffset < width * 5f) { return false; }
        return true;
    }

    private static void InsertSpacing(TypeTagNode node)
    {
        var paragraphs = node.GetLayoutInfo().GetParagraphs().Where(IsSpacedParagraph).ToArray();
        int index;
        float width = paragraphs.Average(GetSpacingCharWidth);
        float right = node.GetBounds().Right;
        Paragraph2 paragraph;
        // The last paragraph is never padded.
        for (index = 0; index < paragraphs.Length - 1; index++)
        {
            paragraph = paragraphs[index];
            // The shortfall is measured in average character widths. For example, with right at
            // 300, an edge at 270 and a width of 6, the gap is 5. That gives 5 spaces, and the run
            // holds 6 because one is added.
            float gap = (right - paragraph.GetRightEdge(false)) / width;
            if (gap >= 3f && (paragraph.GetLastRun() != null))
            {
                int spaces = (int)Math.Ceiling(gap);
                // Gaps from 3 to 5 widths get a space run; a larger gap gets a line-break run
                // instead.
                RunFormatting run = spaces <= 5 ? CreateSpaceRun(spaces + 1, paragraph.GetLastRun()) : CreateLineBreakRun(paragraph.GetLastRun());
                paragraph.GetRunSequences().Last().AddRun(run);
            }
        }
    }

    private static RunFormatting CreateLineBreakRun(RunFormatting template)
    {
        string text = ZenbeMex.ControlChar.LineBreak;
        System.Drawing.SizeF size = template.GetFontInfo().MeasureText(FontResolver.PrepareText(text));
        // The new run starts at the template run's right edge and top, sized to the measured text.
        var bounds = new System.Drawing.RectangleF(template.GetRect().Right, template.GetRect().Top, size.Width, size.Height);
        var run = new RunFormatting(text, bounds, template.GetParent(), template);
        run.SetVerticalOffset(1f);
        return run;
    }

    private static RunFormatting CreateSpaceRun(int count, RunFormatting template)
    {
        string text = new string(' ', count);
        System.Drawing.SizeF size = template.GetFontInfo().MeasureText(FontResolver.PrepareText(text));
        var bounds = new System.Drawing.RectangleF(template.GetRect().Right, template.GetRect().Top, size.Width, size.Height);
        var run = new RunFormatting(text, bounds, template.GetParent(), template);
        run.SetVerticalOffset(1f);
        return run;
    }
}
