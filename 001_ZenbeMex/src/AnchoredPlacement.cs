/// <summary>
/// Places an element on one side of a plot area, chosen by its axis kind. The element is centered
/// along that side, set against the target rectangle or against its own bounds, and clamped to stay
/// inside the host.
/// </summary>
internal sealed class AnchoredPlacement : ElementLayout
{
    internal AnchoredPlacement(ChartAxisFlags flags, ChartContext context, System.Drawing.RectangleF bounds)
        : base(flags, context, bounds)
    {
    }

    /// <summary>
    /// Top is also the default, so an unrecognized kind places the element above, centered
    /// horizontally.
    /// </summary>
    internal override void ArrangeContent(System.Drawing.RectangleF target, System.Drawing.RectangleF area)
    {
        float left;
        float top;
        switch (GetKind())
        {
            case AxisKind.Top:
            default:
                left = CenterHorizontally(area);
                top = GetTopPosition(target);
                break;

            case AxisKind.Bottom:
                left = CenterHorizontally(area);
                top = GetBottomPosition(target);
                break;

            case AxisKind.Left:
                left = GetLeftPosition(target);
                top = CenterVertically(area);
                break;

            case AxisKind.Right:
                left = GetRightPosition(target);
                top = CenterVertically(area);
                break;
        }
        Transform(left, top);
    }

    private float CenterHorizontally(System.Drawing.RectangleF area)
    {
        // With area X 10, width 200 and cached width 50, this gives 10 + 100 - 25 = 85; there is
        // no clamping, so a wider element starts left of the area.
        return area.X + area.Width / 2f - GetCachedWidth() / 2f;
    }

    private float CenterVertically(System.Drawing.RectangleF area)
    {
        float top = area.Y;
        float centered = top + (area.Height - GetCachedHeight()) / 2f;
        // An element taller than the area is pinned to its top: with Y 20, height 100 and cached
        // height 140, the centered value 0 is raised to 20.
        return System.Math.Max(top, centered);
    }

    private float GetRightPosition(System.Drawing.RectangleF target)
    {
        System.Drawing.SizeF size = GetHost().GetSize();
        float limit = size.Width - GetCachedWidth();
        // With a pending break the element starts at the target's right edge; otherwise it ends at
        // its bounds' right edge. Either way it stays at or left of host width minus its width.
        return System.Math.Min(HasPendingBreak() ? target.Right : GetBounds().Right - GetCachedWidth(), limit);
    }

    private float GetLeftPosition(System.Drawing.RectangleF target)
    {
        // With a pending break the element ends at the target's left edge; otherwise it starts at
        // its bounds' X. The result is never below 0.
        return System.Math.Max(HasPendingBreak() ? target.Left - GetCachedWidth() : GetBounds().X, 0f);
    }

    private float GetBottomPosition(System.Drawing.RectangleF target)
    {
        System.Drawing.SizeF size = GetHost().GetSize();
        float limit = size.Height - GetCachedHeight();
        return System.Math.Min(HasPendingBreak() ? target.Bottom : GetBounds().Bottom - GetCachedHeight(), limit);
    }

    private float GetTopPosition(System.Drawing.RectangleF target)
    {
        return System.Math.Max(HasPendingBreak() ? target.Top - GetCachedHeight() : GetBounds().Top, 0f);
    }
}
