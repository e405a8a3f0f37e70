/*
 * Decides whether two paragraph groups and their left and right frames line up closely enough to
 * match. All four must be empty. The frames' left edges must align within 3, or the right frame
 * must start more than 3 further right and its right edge must align with the second group's right
 * edge. Finally, the group widths must be close.
 */
using System;
using System.Drawing;

internal sealed class Proximity : DualFrameMatcher
{
    public Proximity(ParagraphBoundsGroup first, ParagraphBoundsGroup second, float tolerance) : base(first, second, tolerance)
    {
    }

    protected override bool IsCompatible()
    {
        RectangleF firstBounds = GetFirst()?.GetBounds() ?? RectangleF.Empty;
        RectangleF secondBounds = GetSecond()?.GetBounds() ?? RectangleF.Empty;
        float minWidth = Math.Min(firstBounds.Width, secondBounds.Width);
        if (!GetSecond().HasContent() &&
            !GetFirst().HasContent() &&
            !GetLeftFrame().HasContent() &&
            !GetRightFrame().HasContent())
        {
            // && binds tighter than ||, so the second and third tests form one alternative to the
            // first.
            if (FloatComparer.IsWithin(GetLeftFrame().GetBounds().Left, GetRightFrame().GetBounds().Left, 3) ||
                GetRightFrame().GetBounds().Left - GetLeftFrame().GetBounds().Left > 3 &&
                FloatComparer.IsWithin(GetSecond().GetBounds().Right, GetRightFrame().GetBounds().Right, 3))
            {
                // Widths within 15% of the smaller width pass outright. For example, 100 and 110
                // are within 15. Otherwise the second group needs exactly one paragraph and must
                // not be wider than the first by 2 or more, so 100 against 130 fails.
                return !FloatComparer.IsWithin(firstBounds.Width, secondBounds.Width, 0.15 * minWidth)
                    ? GetSecond()?.GetParagraphs().Count == 1 && firstBounds.Width - secondBounds.Width > -2
                    : true;
            }
        }

        return false;
    }
}
