/*
 * Measures a block of text lines for a text layer. ComputeLayout passes over the lines to find the
 * layout rectangle and baseline. Lines for which atqg() is true count only as spacing once a later
 * line follows. SplitLines breaks lines wider than the frame, GetBounds rounds the rectangle
 * outward to whole pixels, and ScaleTo rescales it. LayoutRect stays empty until ComputeLayout or
 * ScaleTo sets it.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class TextLayout {
    public readonly Aspose.PSD.Rectangle bounds;
    public readonly Aspose.PSD.SizeF frameSize;
    private esj[] lines;
    private float baseline;
    private Aspose.PSD.RectangleF layoutRect;
    private Aspose.PSD.FileFormats.Psd.TextOrientation orientation;
    public TextLayout(esj[] textLines, Aspose.PSD.Rectangle layoutBounds, Aspose.PSD.SizeF frame) {
        SetLines(textLines);
        bounds = layoutBounds;
        frameSize = frame;
    }
    public esj[] Lines() {
        return lines;
    }
    private void SetLines(esj[] value) {
        lines = value;
    }
    public float Baseline() {
        return baseline;
    }
    public void SetBaseline(float value) {
        baseline = value;
    }
    public Aspose.PSD.RectangleF LayoutRect() {
        return layoutRect;
    }
    private void SetLayoutRect(Aspose.PSD.RectangleF value) {
        layoutRect = value;
    }
    /// <summary>
    /// Example: rect (10.3, 4.7, 20.2, 8.6) gives x round(9.8)=10, y round(4.2)=4, width
    /// round(21.2)=21 and height round(9.6)=10. An empty rect gives Rectangle.Empty.
    /// </summary>
    public Aspose.PSD.Rectangle GetBounds() {
        Aspose.PSD.RectangleF rect = LayoutRect();
        if (!rect.IsEmpty)
            return new Aspose.PSD.Rectangle(
                (int)Math.Round(LayoutRect().X - 0.5f),
                (int)Math.Round(LayoutRect().Y - 0.5f),
                (int)Math.Round(LayoutRect().Width + 1f),
                (int)Math.Round(LayoutRect().Height + 1f));
        return Aspose.PSD.Rectangle.Empty;
    }
    public Aspose.PSD.FileFormats.Psd.TextOrientation Orientation() {
        return orientation;
    }
    public void SetOrientation(Aspose.PSD.FileFormats.Psd.TextOrientation value) {
        orientation = value;
    }
    /// <summary>
    /// Factors are current size over target size, so width 200 to target 100 gives 2; how they are
    /// applied is left to aojs. A zero target dimension gives an infinite factor from float
    /// division.
    /// </summary>
    public void ScaleTo(Aspose.PSD.Size target) {
        float scaleX = LayoutRect().Width / target.Width;
        float scaleY = LayoutRect().Height / target.Height;
        SetLayoutRect(LayoutRect().aojs(new double[] { scaleX, scaleX, scaleY, scaleY }));
    }
    /// <summary>
    /// Heights of lines where atqg() is true collect in pendingHeight, which is added to height
    /// only when a later other line arrives, so such lines at the end never count.
    /// </summary>
    public void ComputeLayout() {
        float pendingHeight = 0f, height = 0, maxAscent = 0f, maxBottom = 0f, top = 0f, lineHeight = 0f, left = float.MaxValue, minY = float.MaxValue, minOffset = float.MaxValue, right = float.MinValue;
        esj lastLine = null;
        int index;
        for (index = 0; index < Lines().Length; index++) {
            esj line = Lines()[index];
            line.atqj();
            lineHeight = TextGlyphBuilder.kbk(Lines(), index);
            top += lineHeight;
            if (line.atqg()) {
                pendingHeight += lineHeight;
            }
            else {
                lastLine = line;
                height += pendingHeight;
                pendingHeight = 0f;
                // maxAscent ends as the largest aeld() minus the running top, and it becomes the
                // baseline.
                float ascent = line.aeld() - top;
                maxAscent = maxAscent > ascent ? maxAscent : ascent;
                float lineTop = height + lineHeight;
                float lineBottom = lineTop + line.atqm().Bottom;
                maxBottom = lineBottom > maxBottom ? lineBottom : maxBottom;
                height += lineHeight;
                // The horizontal extent spans from the smallest line left, each being indent plus
                // atqi().X, to the largest left plus atqi().Width.
                float indent = TextGlyphBuilder.kbk(line, frameSize.Width);
                float lineLeft = indent + line.atqi().X;
                float lineRight = lineLeft + line.atqi().Width;
                left = left < lineLeft ? left : lineLeft;
                right = right > lineRight ? right : lineRight;
                {
                    Aspose.PSD.RectangleF extent = line.atqm();
                    float offset = extent.X - line.atqi().X;
                    minOffset = minOffset < offset ? minOffset : offset;
                    float lineY = top + line.atqm().Y;
                    minY = minY < lineY ? minY : lineY;
                }
            }
        }
        // A sentinel still at float.MaxValue or MinValue means no line contributed, so it falls
        // back to 0.
        left = left >= float.MaxValue ? 0f : left;
        minY = minY >= float.MaxValue ? 0f : minY;
        right = right <= float.MinValue ? 0f : right;
        minOffset = minOffset >= float.MaxValue ? 0f : minOffset;
        // For the last counted line, aelb() is subtracted when atqh() is non-zero. Its extent
        // bottom minus minY plus 0.5 is then added.
        height -= lastLine == null || lastLine.atqh() == 0 ? 0f : lastLine.aelb();
        height += lastLine == null ? 0f : lastLine.atqm().Bottom - minY + 0.5f;
        float x = left + minOffset;
        float y = minY;
        float width = right - left - minOffset;
        // Final height is the larger of the accumulated height and the lowest line bottom.
        float totalHeight = Math.Max(height, maxBottom);
        SetLayoutRect(new Aspose.PSD.RectangleF(x, y, width, totalHeight));
        SetBaseline(maxAscent);
    }
    /// <summary>
    /// Adds up each line's metric group widths. A group that would end past the frame width, is not
    /// AllValid and has items before it on the line causes a split via aekw(count). If the group is
    /// not flagged, the split falls right before it. If it is flagged, the run of flagged groups
    /// before it moves to the new line with its width and count, unless that run is the whole line,
    /// in which case nothing is split.
    /// </summary>
    public void SplitLines() {
        List<esj> result = new List<esj>(Lines());
        for (int lineIndex = 0; lineIndex < result.Count; lineIndex++) {
            esj line = result[lineIndex];
            float width = 0f;
            int flaggedCount = 0;
            float flaggedWidth = 0f;
            LayoutMetrics[] metrics = line.atqk();
            int count = 0;
            for (int i = 0; i < metrics.Length; i++) {
                LayoutMetrics item = metrics[i];
                float right = width + item.GetFirstRect().Right;
                if (right > frameSize.Width && !item.AllValid() && count != 0) {
                    bool keep = item.AnyFlagged();
                    bool moved = false;
                    if (item.AnyFlagged() && count != flaggedCount) {
                        count -= flaggedCount;
                        keep = false;
                        moved = true;
                    }
                    if (!keep) {
                        esj[] parts = line.aekw(count);
                        result.RemoveAt(lineIndex);
                        result.Insert(lineIndex, parts[0]);
                        // The second part becomes the current line and the remaining groups are
                        // measured against it, so one long line can split several times in a
                        // single pass.
                        lineIndex++;
                        result.Insert(lineIndex, parts[1]);
                        line = result[lineIndex];
                        width = moved ? flaggedWidth : 0;
                        count = moved ? flaggedCount : 0;
                    }
                }
                width += item.GetFirstRect().Right;
                count += item.GetItems().Length;
                // The flagged run and its width drop to zero at the first group that is not
                // flagged.
                flaggedCount = item.AnyFlagged() ? flaggedCount + item.GetItems().Length : 0;
                flaggedWidth = item.AnyFlagged() ? flaggedWidth + item.GetFirstRect().Right : 0f;
            }
        }
        SetLines(result.ToArray());
    }
    /// <summary>
    /// Counts lines from the start while atqg() is true, giving Lines().Length when it holds for
    /// every line.
    /// </summary>
    public int CountLeadingEmptyLines() {
        int count = 0;
        for (; count < Lines().Length; count++) {
            if (!Lines()[count].atqg()) {
                break;
            }
        }
        return count;
    }
    /// <summary>
    /// Returns the first line whose running aekw().Count total reaches position. With counts 3 and
    /// 4, position 3 falls in the first line and 4 in the second. Positions beyond the total give
    /// null.
    /// </summary>
    public esj FindLineAtCharacter(int position) {
        int total = 0;
        foreach (esj line in Lines()) {
            total += line.aekw().Count;
            if (total >= position) {
                return line;
            }
        }
        return null;
    }
}
