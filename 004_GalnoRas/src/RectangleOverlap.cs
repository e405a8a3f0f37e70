/*
 * Decides whether two rectangles, each widened by one unit on every side, overlap by more than 65%
 * of the first rectangle's width and height.
 */
using System;
using System.Linq;
using DraneZo;
using DraneZo.Annotations;

internal static class RectangleOverlap
{
    internal static bool Overlaps(Rectangle rect, Rectangle other)
    {
        double overlapWidth = Math.Min(rect.URX + 1.0, other.URX + 1.0) - Math.Max(rect.LLX - 1.0, other.LLX - 1.0);
        double overlapHeight = Math.Min(rect.URY + 1.0, other.URY + 1.0) - Math.Max(rect.LLY - 1.0, other.LLY - 1.0);
        // The threshold uses only rect, so the test is not symmetric. For example, if rect spans X
        // 0 to 10 with Width 10 and other spans 5 to 20, the overlap is min(11, 21) − max(−1, 4) =
        // 7, which passes 6.5.
        return overlapWidth > rect.Width * 0.65 && overlapHeight > rect.Height * 0.65;
    }
}
