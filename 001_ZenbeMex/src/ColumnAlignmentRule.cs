/// <summary>
/// Decides whether two paragraphs line up as a column pair, using their bounds and the left edges
/// of their anchors.
/// </summary>
internal sealed class ColumnAlignmentRule : AlignmentRuleBase
{
    public ColumnAlignmentRule(Paragraph4 first, Paragraph4 second, float tolerance)
        : base(first, second, new float?(tolerance))
    {
    }

    protected override bool IsAlignedPair()
    {
        System.Drawing.RectangleF firstBounds = GetFirst()?.GetBounds() ?? System.Drawing.RectangleF.Empty;
        System.Drawing.RectangleF secondBounds = GetSecond()?.GetBounds() ?? System.Drawing.RectangleF.Empty;
        float minWidth = System.Math.Min(firstBounds.Width, secondBounds.Width);
        // Requires that none of the four items is skipped. The anchors' left edges must be within
        // 3 of each other, or the second anchor must sit more than 3 further right with the second
        // paragraph's right edge matching its anchor's within 3.
        if (!GetSecond().IsSkipped() && !GetFirst().IsSkipped() && !GetFirstAnchor().IsSkipped() && !GetSecondAnchor().IsSkipped() && (FloatComparer.IsWithin(GetFirstAnchor().GetBounds().Left, GetSecondAnchor().GetBounds().Left, 3.0) || (GetSecondAnchor().GetBounds().Left - GetFirstAnchor().GetBounds().Left > 3f && FloatComparer.IsWithin(GetSecond().GetBounds().Right, GetSecondAnchor().GetBounds().Right, 3.0))))
        {
            // Widths must agree within 15% of the narrower one; for example, 100 and 80 give a
            // band of 12, so their 20-point gap fails here.
            if (!FloatComparer.IsWithin(firstBounds.Width, secondBounds.Width, 0.15 * minWidth))
            {
                // A single-line second paragraph still counts unless it is more than 2 wider: 100
                // against 80 passes, 80 against 100 does not.
                return GetSecond()?.GetLines().Count == 1 && firstBounds.Width - secondBounds.Width > -2f;
            }
            return true;
        }
        return false;
    }
}
