/*
 * Derives line-spacing values for a paragraph from the bounds of its lines. It compares each
 * line's stored height with a height measured by the evaluator, takes the smallest
 * bottom-to-bottom distance between neighbouring lines, and from these picks a line height, an
 * Exactly or AtLeast rule, a leftover spacing and a gap. The LayoutContext instance holds the
 * first line's measured bounds, which the per-line height selector and the height-match test use.
 */
using System;
using System.Linq;
using ZenbeMex;

internal sealed partial class LineSpacingCalculator
{
    private readonly DimensionEvaluator evaluator;

    public LineSpacingCalculator(DimensionEvaluator d)
    {
        evaluator = d;
    }

    internal LineSpacingResult ComputeLayout(Paragraph4 d, float e, bool x)
    {
        // Owner and Bounds are filled in before the context's GetHeight and MatchesHeight are used
        // as delegates below.
        LineSpacingCalculator.LayoutContext thk = new LineSpacingCalculator.LayoutContext();
        thk.Owner = this;
        if (d == null || d.GetLines().Count == 0)
        {
            // A null or empty paragraph yields zero height, the Exactly rule, the given spacing
            // unchanged and a zero gap.
            return new LineSpacingResult(0f, LineSpacingRule.Exactly, e, 0f);
        }
        float num = 0f;
        bool heightsDiffer = false;
        System.Drawing.RectangleF rectangleF;
        if (d.GetLines().Count > 1)
        {
            float num2;
            if (!(e > 0f))
            {
                // With no positive spacing, the starting minimum is a very large value, so the
                // first bottom-to-bottom distance replaces it.
                num2 = 2.1474836E+09f;
            }
            else
            {
                rectangleF = d.GetLines()[0].GetBounds();
                num2 = rectangleF.Height + e;
            }
            num = num2;
            // Walks each pair of neighbouring lines. Example: bottoms at 20, 38 and 56, a
            // first-line height of 14 and e = 4 start num at 18, and both distances are 18, so num
            // stays 18. The last line is never compared against a measured height.
            for (int i = 0; i < d.GetLines().Count - 1; i++)
            {
                FrameSet line = (FrameSet)d.GetLines()[i];
                System.Drawing.RectangleF rectangleF2 = this.evaluator.MeasureBounds(line);
                bool flag = heightsDiffer;
                rectangleF = line.GetBounds();
                heightsDiffer = flag | !MathUtil.AreClose(rectangleF.Height, rectangleF2.Height);
                rectangleF = d.GetLines()[i + 1].GetBounds();
                float bottom = rectangleF.Bottom;
                rectangleF = line.GetBounds();
                float val = bottom - rectangleF.Bottom;
                num = ((num < val) ? num : val);
            }
        }
        // Exactly is chosen only when every compared line matched its measured height and x is
        // true; any mismatch forces AtLeast.
        LineSpacingRule flag2 = (!heightsDiffer & x) ? LineSpacingRule.Exactly : LineSpacingRule.AtLeast;
        // Negative spacing is clipped to 0 as the default leftover spacing.
        float num3 = (e < 0f) ? 0f : e;
        FrameSet firstLine = (FrameSet)d.GetLines()[0];
        thk.Bounds = this.evaluator.MeasureBounds(firstLine);
        // OfType skips lines that are not FrameSet, although GetLines()[0] above is cast directly
        // and would throw first for such a line.
        float[] array = System.Linq.Enumerable.ToArray<float>(System.Linq.Enumerable.Select<FrameSet, float>(System.Linq.Enumerable.OfType<FrameSet>(d.GetLines()), new System.Func<FrameSet, float>(thk.GetHeight)));
        float num4 = System.Linq.Enumerable.Max(array);
        float num5 = 0f;
        if (d.GetLines().Count > 1)
        {
            if (!heightsDiffer)
            {
                float a;
                // Without x, and with a positive minimum and a line whose height does not match,
                // the spacing is capped by the earlier minimum; otherwise it is the distance from
                // the measured first-line top to the second line's top.
                if (!x && !(num <= 0f) && !System.Linq.Enumerable.All<float>(array, new System.Func<float, bool>(thk.MatchesHeight)))
                {
                    float a2 = num;
                    rectangleF = d.GetLines()[1].GetBounds();
                    a = System.Math.Min(a2, rectangleF.Top - thk.Bounds.Top);
                }
                else
                {
                    rectangleF = d.GetLines()[1].GetBounds();
                    a = rectangleF.Top - thk.Bounds.Top;
                }
                num = a;
                float num6 = 0f;
                rectangleF = d.GetLines()[1].GetBounds();
                float top = rectangleF.Top;
                rectangleF = firstLine.GetBounds();
                // The gap is the distance from the first line's bottom to the second line's top,
                // floored at 0. Example: e = 6 and a gap of 4 leave num3 = 2.
                num5 = System.Math.Max(num6, top - rectangleF.Bottom);
                num3 = System.Math.Max(0f, e - num5);
            }
            else
            {
                float b = 0f;
                float num7 = num;
                rectangleF = firstLine.GetBounds();
                // When heights differ, the gap is whatever part of the minimum distance exceeds
                // the first line's stored height.
                num5 = System.Math.Max(b, num7 - rectangleF.Height);
                num3 = System.Math.Max(0f, e - num5);
            }
            if (e < 0f)
            {
                num3 = 0f;
                // Negative spacing is spread over the lines but may not shrink the height below
                // 80% of the smaller of num and the largest line height. Example: num 20, max 18,
                // e -6, 3 lines gives max(14.4, 18) = 18.
                num = System.Math.Max(0.8f * System.Math.Min(num, num4), num + e / (float)d.GetLines().Count);
            }
        }
        else if (e < 0f && !thk.Bounds.IsEmpty)
        {
            float a3 = num4;
            float num8 = e;
            rectangleF = firstLine.GetBounds();
            // A single line with negative spacing keeps at least the largest line height.
            num = System.Math.Max(a3, num8 + rectangleF.Height);
        }
        else if (thk.Bounds.Height >= 0.1f && firstLine.GetChildren().Count == 0)
        {
            rectangleF = firstLine.GetContentBounds();
            num5 = 0f;
            if (!rectangleF.IsEmpty)
            {
                float num9 = e;
                rectangleF = firstLine.GetContentBounds();
                // The gap from content top to line top counts only when e is at least 1.5 times
                // the content height; otherwise it stays 0 and all of e remains as spacing.
                if (!(num9 < rectangleF.Height * 1.5f))
                {
                    float b2 = 0f;
                    rectangleF = firstLine.GetBounds();
                    float top2 = rectangleF.Top;
                    rectangleF = firstLine.GetContentBounds();
                    num5 = System.Math.Max(b2, top2 - rectangleF.Top);
                }
            }
            num3 = System.Math.Max(0f, e - num5);
            num = thk.Bounds.Height;
        }
        // For a single line that fits none of the branches above, num stays 0 and num3 is e
        // clipped at zero.
        return new LineSpacingResult(num, flag2, num3, num5);
    }

    private sealed partial class LayoutContext
    {
        /// <summary>
        /// Bounds holds the evaluator's measured bounds of the first line, not its stored bounds.
        /// </summary>
        public LineSpacingCalculator Owner;
        public System.Drawing.RectangleF Bounds;
    }
}
