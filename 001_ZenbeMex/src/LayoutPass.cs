/*
 * Lays out one node within a height budget by trying several strategies in turn. Layout brackets
 * the work with DocumentNode2.BeginLayout and EndLayout and calls UpdateState on the node before
 * ending. LayoutCore first stores the node and height in fields that every helper reads, so it
 * must run before them. It then tries a direct fit, then a fit that repeats style and format
 * parts, and otherwise resets or invalidates the node and returns false. Helper objects are
 * created on first use and kept for later calls.
 */
using System;

/// <summary>
/// Fits a layout node into the available height, repeating its style and format parts when needed.
/// </summary>
internal sealed class LayoutPass
{
    public LayoutPass()
    {
    }

    internal bool Layout(LayoutNode node, int availableHeight)
    {
        DocumentNode2.BeginLayout(node);
        bool result = LayoutCore(node, availableHeight);
        node.UpdateState();
        DocumentNode2.EndLayout(node);
        return result;
    }

    private bool LayoutCore(LayoutNode node, int availableHeight)
    {
        SetNode(node);
        SetAvailableHeight(availableHeight);
        // The split flag is cleared on every pass before any fit is tried.
        node.SetIsSplit(false);

        if (TryFitDirectly())
            return true;

        // When the direct fit fails and UpdateState returns false, no other strategy is tried.
        if (!GetNode().UpdateState())
            return false;

        if (TryFitWithRepeats())
            return true;

        // A node that is empty and has neither a style nor a paragraph format is reset, unless it
        // is forced or has a parent whose settings have more than one column. It is marked dirty
        // when UpdateState then returns true.
        if (GetNode().IsEmpty() && GetNode().GetStyle() == null && GetNode().GetParagraphFormat() == null)
        {
            if (!(node.IsForced() || node.HasParent() && node.GetStyleSettings().GetColumns().GetCount() > 1))
                GetNode().Reset();

            if (GetNode().UpdateState())
                GetNode().SetIsDirty(true);

            return false;
        }

        // Otherwise the offset is set to int.MinValue, and the node is marked dirty and
        // invalidated before the method returns false.
        GetNode().SetOffset(int.MinValue);
        GetNode().SetIsDirty(true);
        GetNode().Invalidate();
        return false;
    }

    private bool TryFitDirectly()
    {
        if (GetNode().IsFinished())
            return false;

        // The next node is fetched before the fitter runs. Because the checks are joined with |
        // rather than ||, TryBreakNext can mark a line break as broken and FillHelper.Apply can
        // run even when the fitter has already succeeded.
        LayoutNode next = GetNode().GetNext(false);
        // All three checks are evaluated on purpose.
        return GetFitter().Fit(GetNode(), GetAvailableHeight(), GetIsCompact(), false) |
            TryBreakNext(next) |
            (GetNode().UpdateState() && FillHelper.Apply(GetNode(), GetIsCompact()));
    }

    /// <summary>
    /// Succeeds only when all of these hold: a next node exists and allows a break, the current
    /// node has a parent, the current node is not both updated and non-empty, and the chosen last
    /// item is a LineBreakItem that can break. That item is then marked broken.
    /// </summary>
    private bool TryBreakNext(LayoutNode next)
    {
        if (next == null)
            return false;

        if (!next.GetProperties().GetAllowBreak())
            return false;

        if (GetNode().UpdateState() && !GetNode().IsEmpty())
            return false;

        if (!GetNode().HasParent())
            return false;

        // After a successful UpdateState, the current node's last child supplies the item;
        // otherwise the node before next supplies it.
        LineBreakItem item = (!GetNode().UpdateState() ? next.GetPrevious(false) : GetNode().GetLastChild()).GetLastItem() as LineBreakItem;
        bool canBreak = item != null && item.CanBreak();
        if (canBreak)
            item.SetIsBroken(true);

        return canBreak;
    }

    private bool TryFitWithRepeats()
    {
        // Locked or hidden nodes skip this strategy entirely.
        if (GetNode().GetOptions().IsLocked() || GetNode().GetOptions().IsHidden())
            return false;

        GetNode().SetIsDirty(true);
        GetNode().SetIsRepeating(true);
        ArrangeStyle();
        // On success the node stays marked as repeating; only the failure path clears the flag,
        // after it arranges the format part.
        if (TryFitStyle())
            return true;

        ArrangeFormat();
        GetNode().SetIsRepeating(false);
        return false;
    }

    private void ArrangeStyle()
    {
        // Without a style and without style repetition, no style is arranged. A last node in an
        // applicable section that has room is only fitted to the height computed for its first
        // child.
        if (GetNode().GetStyle() == null && !GetNode().GetStyleSettings().GetRepeatsStyle())
        {
            if (GetNode().IsLast() && LayoutRules.IsApplicable(GetNode().GetSection()) && SpaceCalculator.CanFit(GetNode()))
                GetFitter().Fit(GetNode(), StyleLayout.ComputeHeight((IStyleHolder)GetNode().GetFirstChild(), false), GetIsCompact(), false);

            return;
        }

        StyleLayout style = (StyleLayout)GetNode().GetLayouter().GetStyleCache().GetOrCreate(GetNode(), true);
        style.Measure();
        int availableHeight = GetAvailableHeight();
        System.Drawing.Rectangle bounds = style.GetBounds();
        // The arranged height never exceeds the space left; for example, 500 available and bounds
        // 620 high give 500.
        int height = Math.Min(availableHeight, bounds.Height);
        GetStyleArranger().Arrange(style, height, true, false);
    }

    private void ArrangeFormat()
    {
        if (GetNode().GetParagraphFormat() == null && !GetNode().GetStyleSettings().GetRepeatsFormat())
            return;

        ParagraphFormatLayout format = (ParagraphFormatLayout)GetNode().GetLayouter().GetFormatCache().GetOrCreate(GetNode(), true);
        int spacing = ComputeSpacing();
        // The format counts as isolated when the node has no neighbour on either side, is empty,
        // and has either no style or an empty one.
        bool isIsolated = GetNode().GetLeftNeighbor() == null && GetNode().GetRightNeighbor() == null &&
            GetNode().IsEmpty() && (GetNode().GetStyle() == null || GetNode().GetStyle().IsEmpty());
        format.Measure();
        GetFormatArranger().Arrange(format, spacing, isIsolated, false);
    }

    internal int ComputeSpacing()
    {
        int styleHeight = GetNode().GetStyle() != null ? GetNode().GetStyle().GetHeight() : 0;
        // The offset is reset before GetSpacing is read, so the spacing reflects the reset node.
        // For example, 500 available, spacing 40 and a style 100 high give 360; a negative result
        // such as 100 - 40 - 100 is clamped to 0.
        GetNode().SetOffset(int.MinValue);
        return Math.Max(0, GetAvailableHeight() - GetNode().GetSpacing() - styleHeight);
    }

    private bool GetIsCompact()
    {
        return GetNode().IsCompact();
    }

    private bool TryFitStyle()
    {
        if (GetNode().IsEmpty() || GetNode().GetStyle() == null)
            return false;

        int height;
        // A fixed style is checked against all of the available height; any other style is checked
        // against the smaller of that height and its bounds.
        if (!GetNode().GetStyle().IsFixed())
        {
            int availableHeight = GetAvailableHeight();
            System.Drawing.Rectangle bounds = GetNode().GetStyle().GetBounds();
            height = Math.Min(availableHeight, bounds.Height);
        }
        else
        {
            height = GetAvailableHeight();
        }

        bool fits = GetSpaceCalculator().CanFit(height);
        // A fitting style clears the dirty flag that TryFitWithRepeats set.
        if (fits && GetNode().GetStyle() != null)
            GetNode().SetIsDirty(false);

        return fits;
    }

    private int GetAvailableHeight()
    {
        return mAvailableHeight;
    }

    private void SetAvailableHeight(int value)
    {
        mAvailableHeight = value;
    }

    private LayoutNode GetNode()
    {
        return mNode;
    }

    private void SetNode(LayoutNode value)
    {
        mNode = value;
    }

    private VerticalFitter GetFitter()
    {
        // Created on first use and reused afterwards; the space calculator shares this instance
        // and the style arranger.
        if (mFitter == null)
            mFitter = new VerticalFitter();
        return mFitter;
    }

    private StyleArranger GetStyleArranger()
    {
        if (mStyleArranger == null)
            mStyleArranger = new StyleArranger();
        return mStyleArranger;
    }

    private FormatArranger GetFormatArranger()
    {
        if (mFormatArranger == null)
            mFormatArranger = new FormatArranger();
        return mFormatArranger;
    }

    private SpaceCalculator GetSpaceCalculator()
    {
        if (mSpaceCalculator == null)
            mSpaceCalculator = new SpaceCalculator(GetFitter(), GetStyleArranger());
        return mSpaceCalculator;
    }

    #region Fields
    /// <summary>
    /// Set at the start of every LayoutCore call and read by all the helpers, so one instance works
    /// on one node at a time.
    /// </summary>
    private int mAvailableHeight;
    private LayoutNode mNode;
    private SpaceCalculator mSpaceCalculator;
    private FormatArranger mFormatArranger;
    private StyleArranger mStyleArranger;
    private VerticalFitter mFitter;
    #endregion
}
