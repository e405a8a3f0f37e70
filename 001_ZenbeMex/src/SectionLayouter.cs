/*
 * Fits one paragraph line around floating shapes and table columns by probing candidate tops until
 * the line's fragments fit into the free horizontal intervals. LayoutSection drives the search:
 * Prepare stores the line, its table layout, page offset and layout area in fields, GetFitResult
 * turns a band at a given top into intervals, FitIntoIntervals places the line and its following
 * lines into them, and ComputeNextY picks the next top when nothing fits. In flow mode, floating
 * shapes may be re-placed first, which ends the call early with IsRefreshing true. Prepare must
 * run before any probe.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using System.Drawing;
using ZenbeMex.Lists;
using System.Collections.Generic;
using System; 
 
internal sealed partial class SectionLayouter 
{
    /// <summary>
    /// Set by LayoutSection: true when the call ended by moving floating shapes or shifting the
    /// line instead of finishing its own fit.
    /// </summary>
    private bool isRefreshing; 
    /// <summary>
    /// Parent page position of the current line, or Point.Empty for absolute lines; GetFitResult
    /// adds it before table column layout and removes it afterwards.
    /// </summary>
    private Point pageOffset; 
    /// <summary>
    /// Positioned at the page offset plus the layout item's left and top, with the content width
    /// clamped at 0 and a fixed height of 1073741823.
    /// </summary>
    private Rectangle layoutArea; 
    /// <summary>
    /// Line being laid out; every helper reads it through GetParagraph, so it only holds a
    /// meaningful value after Prepare.
    /// </summary>
    private ParagraphContext paragraph; 
    private TableLayout tableLayout; 
    /// <summary>
    /// Reused across calls; lays out the line's content from a tab start of int.MinValue, 0 or the
    /// interval start.
    /// </summary>
    private TabLayoutManager tabLayoutManager = new TabLayoutManager();

    internal SectionLayouter() 
    {
    }

    /// <summary>
    /// The outer loop tries candidate tops x; the inner loop keeps x and retries with a larger
    /// lineHeight whenever the placed lines come out taller than the band probed, until they fit or
    /// the band is used up. A line needing no narrowing (one full-width interval) keeps the layout
    /// Prepare gave it.
    /// </summary>
    internal void LayoutSection(ParagraphContext d) 
    {
        SetRefreshing(false); 
        if (!Prepare(d)) return; 
        FitResult fit; 
        int y; 
        bool placed; 
        int fittedHeight; 
        int lineHeight; 
        var startY = GetParagraph().Y(); 
        var x = startY; 
        y = GetParagraph().Height(); 
        // A zero or negative height is raised to 1 so every probe covers at least one unit.
        if (y <= 0) { y = 1; } 
        var isEmpty = d.IsEmptyParagraph();  
        // Empty paragraphs probe a 1-unit band and later count as placed for any non-negative
        // fitted height.
        var initialHeight = isEmpty ? 1 : y; 
        fit = GetFitResult(x, initialHeight); 
        if (TryHandleFloatingObjects(initialHeight, ref fit)) { SetRefreshing(true); return; }  
        if (!IsNarrowed(fit)) return; 
        int offset, fitHeight, obstacleHeight, noObstacles, requiredHeight;
        bool lineStarted, pullUp;
 
        bool noIntervals = fit.Intervals().Count == 0;
        requiredHeight = d.AsPage().RequiredHeight();  
        lineStarted = false; 
        // If the preceding line was narrowed too, the search starts at the probe's next free top
        // instead of the line's current top.
        pullUp = IsPreviousLineNarrowed(GetParagraph());
        if (pullUp) { x = fit.NextTop(); }
        
        do { 
            // noObstacles stays -1 until the first probe at this top records whether obstacles
            // exist; offset is how far into the band probing has advanced.
            offset = 0; lineHeight = initialHeight; placed = false; fitHeight = 0; obstacleHeight = 0; noObstacles = -1; 
            bool checkWrap;
            int bottom;
            do {  
                fit = GetFitResult(x, lineHeight, offset); 
                if (noObstacles < 0) noObstacles = !fit.HasObstacles() ? 1 : 0; 
                // While pulling up, a constrained probe only moves x to the next free top; offset
                // and placed are unchanged, so the inner loop probes again.
                if (pullUp && fit.IsConstrained()) { x = fit.NextTop(); } 
                else {  
                    // Wrap checks run only for a narrowed band that has several intervals, is
                    // split, or belongs to a flow-mode document.
                    checkWrap = IsNarrowed(fit) && (fit.Intervals().Count > 1 || fit.IsSplit() || GetParagraph().GetDocumentNode().IsFlowMode()); 
                    fittedHeight = FitIntoIntervals(fit, GetParagraph(), checkWrap); 
                    if (fittedHeight > 0) { 
                        fitHeight = fit.Height(); 
                        // Only the first qualifying probe sets obstacleHeight: its obstacle top
                        // lies within the band and its obstacle bottom is not below that top.
                        if (obstacleHeight == 0) if (fit.ObstacleTop() <= fit.Height() && fit.ObstacleBottom() <= fit.ObstacleTop()) { obstacleHeight = fitHeight; } 
                    } 
                    // A 240-high band yielding a 300-high line is retried at the same top with
                    // lineHeight 300.
                    if (fittedHeight > lineHeight && !isEmpty) { 
                        lineHeight = fittedHeight; placed = false; 
                    } else { 
                        // Needs a non-negative fitted height within fit.Height(), or any
                        // non-negative height for an empty paragraph, so the -1 from
                        // FitIntoIntervals never places.
                        placed = fittedHeight >= 0 && fittedHeight <= fit.Height() | isEmpty; 
                        // On failure, extra space is cleared and the start is marked at x: in flow
                        // mode only once per call, otherwise whenever the probe had intervals.
                        if (placed) { bottom = x + fittedHeight; ClampToPageBottom(GetParagraph(), bottom); } 
                        else { GetParagraph().SetExtraSpace(0); if (GetParagraph().GetDocumentNode().IsFlowMode() ? !lineStarted : fit.Intervals().Count > 0) { GetParagraph().MarkStart(x); lineStarted = true; } } 
                    } 
                    if (!placed) GetParagraph().MarkStart(); 
                    // The next inner probe starts below the part of the band already examined.
                    offset = fit.Height();
                }
            }  
            while (offset < lineHeight && !placed);
            if (placed) break; 
            bool hadObstacles = noObstacles <= 0;
            // ComputeNextY returns 1073741823 when the probe has no intervals, which ends the
            // outer loop.
            x = ComputeNextY(fit, y, fitHeight, obstacleHeight, hadObstacles); 
            // In flow mode with deferred floaters, once the next top reaches the page's required
            // height the search stops: tabs are relaid, anchored shapes invalidated, Y set to the
            // required height, and the line shifted by the shift measured at its original top.
            if (CanRelayoutFloaters() && x >= requiredHeight) { 
                SetRefreshing(true); 
                tabLayoutManager.Layout(d, int.MinValue); 
                InvalidateAnchoredShapes(d); 
                fit = GetFitResult(startY, y); 
                GetParagraph().SetY(requiredHeight); 
                ShiftLine(startY, y, fit.Shift());
                break;
            }
        }  
        while (x < 1073741823);
    
        // No position fitted before the loop limit; the line is still made visible.
        if (x >= 1073741823) { 
            GetParagraph().SetVisible(true);
        }
        if (isEmpty & noIntervals && !d.GetDocumentNode().IsFlowMode() && d.GetLastElement().StoryTypeCode == 21858) { 
            d.SetHeight(1); 
        }
    }

    internal bool IsRefreshing() 
    { 
        return isRefreshing; 
    }

    private void SetRefreshing(bool d) 
    { 
        isRefreshing = d; 
    }

    /// <summary>
    /// Returns false, so LayoutSection does nothing more, when the line has no story, is an empty
    /// table line, or gets a zero-width layout area. Keep-whole and wrapped flags are cleared and
    /// tabs laid out from int.MinValue before any geometry exists.
    /// </summary>
    private bool Prepare(ParagraphContext d) 
    { 
        SetParagraph(d); 
        SetTableLayout(TableLayout.GetRowLayout(GetParagraph())); 
        GetParagraph().SetKeepWhole(false); 
        GetParagraph().SetWrapped(false); 
        tabLayoutManager.Layout(GetParagraph(), int.MinValue); 
        if (!GetParagraph().HasStory()) return false; 
        // The start is marked at the current Y only for a last child or a line starting a new
        // story; other lines pass int.MinValue.
        GetParagraph().MarkStart(GetParagraph().IsLastChild() || GetParagraph().StartsNewStory() ? GetParagraph().Y() : int.MinValue); 
        if (TableLayout.IsEmptyLine(d)) return false; 
        SetPageOffset(GetParagraph().IsAbsolute() ? Point.Empty : GetParagraph().Parent().GetPagePosition()); 
        UpdateLayoutArea(); 
        return GetLayoutArea().Width > 0;
    }

    /// <summary>
    /// Returns whether shapes moved. e is replaced by a fresh fit at the line's original top either
    /// way, and on a move the line is shifted by that fit's Shift().
    /// </summary>
    private bool TryHandleFloatingObjects(int d, ref FitResult e) 
    { 
        if (!CanRelayoutFloaters()) return false; 
        ParagraphContext x = GetParagraph(); 
        BoxInfo y = x.AsPage(); 
        var top = x.Y(); 
        var moved = PlaceFloatingShapes(); 
        // A line taller than the page's required height invalidates shapes anchored to it and
        // counts as a move.
        if (x.ContentHeight() > y.RequiredHeight()) { InvalidateAnchoredShapes(x); moved = true; }  
        e = GetFitResult(top, d); 
        if (moved) ShiftLine(top, x.Height(), e.Shift()); return moved;
    }

    private bool CanRelayoutFloaters() { return GetParagraph().GetDocumentNode().IsFlowMode() && GetParagraph().HasDeferredFloaters(); }

    /// <summary>
    /// Walks siblings from the line's tail and re-places each shape whose wrap affects text. A
    /// shape whose owner equals ownerTextbox (null for lines inside their column) shifts the line's
    /// Y, and every later shape is invalidated. Shapes entirely above or below the line band are
    /// collected and invalidated only if something moved. A line outside its column and not in a
    /// textbox container returns true at once.
    /// </summary>
    private bool PlaceFloatingShapes() 
    {
        ParagraphContext d = GetParagraph(); FloatingShapeContext shapeContext; bool moved; LayoutNode11 node; int bottom; ShapeLocation location; TextboxNode ownerTextbox = null; 
        if (!d.GetColumn().Contains(d)) { 
            TextboxContainer container = d.GetParent().GetOwner() as TextboxContainer; 
            if (container != null) { ownerTextbox = container.GetTextbox(); } 
            else return true; 
        }
        int top;
        List<FloatingShapeContext> deferred;
        TextboxNode textbox; 
        BoxInfo box = d.GetColumn().GetBoxInfo(); 
        moved = false; 
        d.Y(); 
        // Band in column coordinates for comparison with shape locations: Y 1200 plus column Y 0
        // and height 240 give 1200 to 1440.
        top = d.Y() + d.GetColumn().Y(); 
        bottom = top + d.Height(); 
        deferred = new List<FloatingShapeContext>(); 
        for (node = d.GetTailNode(); node != null; node = node.NextSibling()) { 
            if (node.IsShape()) { 
                textbox = (TextboxNode)node; 
                if (textbox.GetShape().GetWrap().AffectsText()) { 
                    shapeContext = (FloatingShapeContext)EditContext.FromNode(textbox); 
                    if (shapeContext.Owner() == ownerTextbox) { moved = true; d.SetY(ComputeShiftedY()); } 
                    if (moved) shapeContext.SetInvalid(true); 
                    if (!shapeContext.IsPlaced()) shapeContext.Place(); 
                    location = shapeContext.GetLocation(); 
                    if (!moved) { 
                        if (location.Bottom() <= top || bottom <= location.Top()) { deferred.Add(shapeContext); }  
                        // A top-and-bottom wrapping shape running past the box bottom pushes the
                        // line down by the fit shift and is then repositioned at the line's new
                        // bottom.
                        if (shapeContext.GetWrapInfo().IsTopBottom() && location.Bottom() > box.Bottom()) { 
                            moved = true; shapeContext.SetInvalid(true); d.SetY(ComputeShiftedY()); bottom = d.Y() + d.GetColumn().Y() + d.Height(); 
                            shapeContext.SetTop(bottom);
                        }
                    }
                }
            }
        }
        if (moved) {
            foreach (FloatingShapeContext item in deferred) { item.SetInvalid(true); }
        }
        return moved;
    }

    private int ComputeShiftedY() 
    { 
        FitResult d = GetFitResult(GetParagraph().Y(), GetParagraph().Height()); 
        return GetParagraph().Y() + d.Shift(); 
    }

    /// <summary>
    /// Invalidates placed contexts of node type 25604 whose anchor line is d, across the column's
    /// box.
    /// </summary>
    private static void InvalidateAnchoredShapes(ParagraphContext d) 
    { 
        foreach (EditContext x in d.GetColumn().GetBoxInfo().GetContexts()) { 
            if (x.IsPlaced() && x.NodeType() == 25604 && ((FloatingShapeContext)x).GetAnchor().GetLine() == d) { x.SetInvalid(true); } 
        } 
    }

    /// <summary>
    /// d is the original top, e the height, x the shift. Moves the line to d + x and refits X and
    /// width to the first interval (the last for right-to-left). With a zero shift, or no intervals
    /// at the new top, the line is left untouched.
    /// </summary>
    private void ShiftLine(int d, int e, int x) 
    {
        if (x == 0) return;
        ParagraphContext y = GetParagraph();
        FitResult fit;
        var newTop = d + x; 
        fit = GetFitResult(newTop, e); 
        if (fit.Intervals().Count <= 0) return; 
        Interval interval;
        int left;
        var index = y.IsRightToLeft() ? fit.Intervals().Count - 1 : 0; 
        interval = fit.Intervals()[index]; 
        left = ComputeLeft(y, interval.Start()); 
        var width = ComputeRight(y, interval.End()) - left; 
        y.SetX(left); 
        y.SetWidth(width); 
        tabLayoutManager.Layout(y, 0);
        y.SetY(newTop);
    }

    /// <summary>
    /// d is the failed probe, e the line height, x the fitted height, y the recorded obstacle
    /// height. Probes under 1000 high jump to NextTop; in flow mode the step follows obstacle edges
    /// or a soft break; outside flow mode a probe with at most one interval steps to NextTop. A
    /// step still 0 falls back to ComputeStep. Example: non-flow, one interval, Top 2000, NextTop
    /// 2600 returns 2600.
    /// </summary>
    private int ComputeNextY(FitResult d, int e, int x, int y, bool hadObstacles) 
    {
        GetParagraph().SetWrapped(true);
        if (d.IntervalCount() == 0) return 1073741823;
        if (d.Height() < 1000) return d.NextTop(); 
        var step = 0;
        if (GetParagraph().GetDocumentNode().IsFlowMode()) {
            if (!d.IsSplit()) { step = d.NextObstacleY(); }
            else if (hadObstacles) { step = d.NextObstacleY(); }
            else if (d.HasObstacles()) {
                // A split band with obstacles now but none at the first probe prefers a next
                // obstacle edge above the fitted height, then a soft break before it, then the
                // fitted height itself.
                if (0 < x) {
                    var breakY = FindBreakBefore(d, x); 
                    if (d.NextObstacleY() < x && x != d.ObstacleTop()) { step = d.NextObstacleY(); }
                    else if (breakY > 0) { step = breakY; }
                    else if (d.MinBottom() < x || d.MaxBottom() < y) { step = x; }
                }
            }
            else if (0 >= y && d.ObstacleTop() < 1073741823) { 
                if (d.NextObstacleY() < d.ObstacleTop()) { step = d.NextObstacleY(); }
                else if (d.ObstacleBottom() < d.ObstacleTop()) { step = d.ObstacleTop(); }
            } 
        } 
        else if (!(d.Intervals().Count > 1)) { step = d.NextTop() - d.Top();} 
        if (step == 0) { step = ComputeStep(d.Top(), e, d.NextTop()); } 
        return d.Top() + step;
    }

    /// <summary>
    /// If the break at e is hard, scans earlier keys backwards and returns the first soft one, or 0
    /// if a hard break comes first. Example: soft at 200, neither at 300, hard at 400, e = 400
    /// returns 200.
    /// </summary>
    private static int FindBreakBefore(FitResult d, int e) 
    {
        BreakInfo x = d.Breaks()[e];
        var isHard = x != null && x.IsHard();
        var y = 0;
        if (isHard) {
            for (var i = d.Breaks().IndexOf(e) - 1; i >= 0; i--) { 
                var key = d.Breaks().KeyAt(i);
                BreakInfo candidate = d.Breaks()[key];
                if (candidate.IsHard()) break;
                if (candidate.IsSoft()) { y = key; break; }
            }
        }
        return y;
    }

    /// <summary>
    /// Flow mode: one step of line height e less leading (and less descent under Multiple spacing),
    /// back to e if nothing is left. Otherwise whole lines are counted, rounding up: top 0, next
    /// top 2500, height 1000 gives 3 × 1000 = 3000.
    /// </summary>
    private int ComputeStep(int d, int e, int x) 
    {
        var y = e; int count; if (GetParagraph().GetDocumentNode().IsFlowMode()) { 
            y -= GetParagraph().GetLineMetrics().Leading; 
            if (GetParagraph().GetFormatting().GetParagraphFormat().LineSpacingRule() == LineSpacingRule.Multiple) 
                y -= GetParagraph().GetLineMetrics().Descent; 
            if (y <= 0) 
                y = e; 
            count = 1; 
        } 
        else { 
            var distance = x - d;
            count = distance / e;
            if (distance % e != 0) count++;
        } 
        return y * count;
    }

    /// <summary>
    /// Decides whether a line must be placed even in a too-narrow interval. Never in flow mode;
    /// always for bidi text starting a story and for always-whole story types; for a story-ending
    /// line, when its first non-floating element is the terminator or directly follows it (skipping
    /// hidden nodes), except nested or inline 25604 elements.
    /// </summary>
    private static bool RequiresFullFit(ParagraphContext d) 
    {
        if (d.GetDocumentNode().IsFlowMode()) { return false; }
        if (d.StartsNewStory() && d.GetLastElement().IsText() && d.GetDocumentNode().GetBidiMode() != 0) { return true; }
        if (NodeTypes.IsAlwaysWhole(d.GetLastElement().StoryTypeCode)) { return true; }
        if (!d.EndsStory()) { return false; }
        LayoutNode11 e = d.GetTerminator(); LayoutNode11 x = GetFirstNonFloating(d); 
        if (x == e) { return true; }
        if (x.NodeDepth > 1) { return false; }
        if (x.StoryTypeCode == 25604 && ((TextboxNode)x).GetNodeAdapter().IsInline()) { return false; }
        return ElementCursor.SkipHidden(x.PreviousNode()) == e;
    }

    /// <summary>
    /// Steps back from the last element over floating ones, skipping hidden nodes.
    /// </summary>
    private static LayoutNode11 GetFirstNonFloating(ParagraphContext d) 
    { 
        LayoutNode11 e = d.GetLastElement(); 
        for (; e.IsFloating; e = ElementCursor.SkipHidden(e.PreviousNode())) { }
        return e; 
    }
    private void UpdateLayoutArea() 
    { 
        Point d = GetPageOffset(); 
        var e = d.X + GetLayoutItem().Left; 
        d = GetPageOffset(); 
        var x = d.Y + GetLayoutItem().Top;
        var y = System.Math.Max(0, GetLayoutItem().ContentWidth()); 
        SetLayoutArea(new Rectangle(e, x, y, 1073741823)); 
    }

    /// <summary>
    /// Zero or several intervals count as narrowed. Example: area width 5000 with one 5000-long
    /// interval returns false.
    /// </summary>
    private bool IsNarrowed(FitResult d) 
    { 
        if (d.Intervals().Count == 1) { return !(d.Intervals()[0].Length() == GetLayoutArea().Width); } 
        return true; 
    }

    /// <summary>
    /// Outside flow mode, a Column line whose bottom e passes the page bottom (relative to the
    /// parent) moves one unit past it, if it may move to the next page and its last element is no
    /// page break. Example: page bottom 10000, parent Y 1000, e 9500 gives limit 9000, so Y becomes
    /// 9001.
    /// </summary>
    private void ClampToPageBottom(ParagraphContext d, int e) 
    {
        if (d.GetDocumentNode().IsFlowMode()) { return; }
        if (d.Parent().Kind() != DocumentPartKinds.Column) { return; }
        var x = GetTableLayout().GetPageBottom() - d.Parent().Y(); if (e <= x) { return; } 
        if (!LayoutRules.CanMoveToNextPage(d, true)) { return; }
        if (NodeTypes.IsPageBreak(d.GetLastElement().StoryTypeCode)) return; 
        var y = x + 1; 
        d.SetY(y);
    }

    /// <summary>
    /// Lays line e, then its following lines, into d's intervals in reading order (reversed for
    /// right-to-left); each accepted interval takes the next line. A fragment rejected by the wrap
    /// checks (x) is hidden and the same line tries the next interval. Returns -1 if nothing was
    /// placed, otherwise the tallest placed line's height.
    /// </summary>
    private int FitIntoIntervals(FitResult d, ParagraphContext e, bool x) 
    { 
        ParagraphContext y = e;
        var rightPadding = NodeSpacing.GetRightPadding(y);
        var available = y.Parent().ContentWidth() - rightPadding;
        var noRoom = available <= 0;
 
        int start = 0;
        int end = d.Intervals().Count;
        int step = 1;
        if (y.IsRightToLeft()) {
            start = d.Intervals().Count - 1;
            end = -1;
            step = -1;
        }

        for (var i = start; y != null && i != end; i += step) {
            Interval interval = d.Intervals()[i];
            var left = ComputeLeft(y, interval.Start());
            var fullFit = RequiresFullFit(y);
            var single = d.Intervals().Count == 1 && !y.GetDocumentNode().IsFlowMode();
            var mustPlace = fullFit | single;
            var fitsStart = left < interval.End();
            // Keep-whole is set only for a full-fit line whose left edge already lies past the end
            // of a sole interval.
            y.SetKeepWhole(!fitsStart & fullFit && d.IntervalCount() == 1);
            var right = ComputeRight(e, interval.End());
            var width = right - left;
            // Used when placement is forced, when the left edge starts inside the interval with
            // positive width, or when there is no room at all.
            if (mustPlace || fitsStart && (width > 0 || noRoom)) {
                if (!IsTooWideForInterval(y, left, width, available, d, i, mustPlace)) {
                    y.SetSuspended(true); 
                    // Non-positive widths become 1; a right-to-left line's left moves to the
                    // smaller of its right and the interval end.
                    if (width <= 0) {
                        width = 1;
                        if (y.IsRightToLeft()) { 
                            left = System.Math.Min(right, interval.End()); 
                        }
                    }
                    y.SetX(left); 
                    y.SetWidth(width); 
                    // Tabs start at the interval start outside flow mode and at 0 in flow mode.
                    var tabStart = y.GetDocumentNode().IsFlowMode() ? 0 : interval.Start(); 
                    y.SetY(d.Top()); 
                    y.SetInheritedSpace(e.ExtraSpace()); 
                    tabLayoutManager.Layout(y, tabStart); 
                    y.SetSuspended(false);
                    if (x) {
                        // The hidden fragment's line is not advanced, so it tries the next
                        // interval.
                        if (CanWrapAfter(y.GetLastContent()) || EndsWithWideTab(y) || TrailingSpaceOverflows(y, fullFit)) { 
                            y.SetVisible(false);
                            continue; 
                        }
                    }
                    var stop = EndsParagraph(y); 
                    y = y.NextLine(); 
                    if (stop) { break; }
                }
            }
        }

        if (e == y) { return -1; }
        var maxHeight = 0; var maxSpace = 0; var current = e; while (current != y) { 
        maxHeight = System.Math.Max(maxHeight, current.Height()); 
        maxSpace = System.Math.Max(maxSpace, current.ExtraSpace()); 
        current = current.NextLine(); }
        // Lines are aligned on the largest extra space: with extra spaces 0 and 120, the first
        // line moves down 120 and the second stays.
        for (current = e; current != y; current = current.NextLine()) { current.SetY(current.Y() + (maxSpace - current.ExtraSpace())); }
        return maxHeight;
    }

    /// <summary>
    /// Applies only to constrained probes whose last element has code 9217 or 25604, comparing its
    /// measured width with interval width x (capped at available width y in flow mode). A forced
    /// placement never reports too wide; ApplyRightIndent records extra space instead.
    /// </summary>
    private static bool IsTooWideForInterval(ParagraphContext d, int e, int x, int y, FitResult fit, int index, bool mustPlace) 
    {
        if (!fit.IsConstrained()) { return false; }
        LayoutNode11 element = d.GetLastElement(); 
        if (element.StoryTypeCode != 9217 && element.StoryTypeCode != 25604) return false; 
        var elementWidth = element.MeasureWidth(0); 
        if (d.GetDocumentNode().IsFlowMode()) { x = System.Math.Min(x, y); } 
        var tooWide = elementWidth > x; 
        if (tooWide & mustPlace) { ApplyRightIndent(d, e, fit, index); tooWide = false; }
        return tooWide;
    }

    /// <summary>
    /// Sets extra space for interval y unless it reaches the parent's edge or the last element is a
    /// 25604 textbox that neither overlaps text nor lays out in a cell. The gap runs from left edge
    /// e to the interval end (right-to-left: interval start to computed right), gains 9 points on
    /// the last interval in reading order for non-absolute lines, and is at least 1.
    /// </summary>
    private static void ApplyRightIndent(ParagraphContext d, int e, FitResult x, int y) 
    {
        Interval interval = x.Intervals()[y];
        // Right-to-left lines in a Column test for a zero start offset; all others test whether
        // the interval ends at the parent width.
        var atEdge = d.Parent().Kind() == DocumentPartKinds.Column && d.IsRightToLeft() ? interval.StartOffset() == 0 : interval.End() == d.Parent().Width();
        int gap;
        TextboxNode textbox = null;
        bool keep = false;
        LayoutNode11 element = d.GetLastElement();
        if (element.StoryTypeCode == 25604) { 
            textbox = (TextboxNode)element; 
            var wraps = CanWrapAfter(textbox); var overlaps = textbox.GetNodeAdapter().AllowOverlap && (!d.IsAbsolute() || !textbox.GetNodeAdapter().IsBehindText()) && !wraps; var inCell = textbox.GetNodeAdapter().IsLayoutInCell() && !wraps; 
            keep = !(overlaps | inCell); 
        }
        if (!(atEdge | keep)) {
            gap = d.IsRightToLeft() ? ComputeRight(d, interval.End()) - interval.Start() : interval.End() - e; if ((d.IsRightToLeft() && y == 0 || !d.IsRightToLeft() && y == x.Intervals().Count - 1) && !d.IsAbsolute()) { 
                var extra = UnitConverter4.PointsToUnits(9d); 
                gap += extra; 
            }
            if (gap <= 0) { gap = 1; } 
            d.SetExtraSpace(gap);
        }
    }

    /// <summary>
    /// An interval ending at the parent's inner right gets that edge less right spacing. Otherwise
    /// the result never exceeds e: inner right 10000, spacing 200, e 8000 gives min(9800, 8000) =
    /// 8000 for a left-to-right line without absolute indents. Right-to-left lines mirror e against
    /// the parent width, apply indents from MirrorLeft and mirror back.
    /// </summary>
    private static int ComputeRight(ParagraphContext d, int e) 
    { 
        var x = d.Parent().InnerRight(); 
        var y = NodeSpacing.GetRightSpacing(d); 
        var limit = x - y; 
        if (e == x) { return limit; } 
        var right = d.GetDocumentNode().IsAbsoluteIndents() ? e : limit; 
        if (d.IsRightToLeft()) { 
            var origin = d.Parent().MirrorLeft; 
            var mirrored = d.Parent().Width() - e; 
            var indented = ApplyIndents(d, mirrored, origin); 
            right = d.Parent().Width() - indented; 
        } 
        return System.Math.Min(right, e); 
    }

    /// <summary>
    /// Positioned lines keep their X. An interval starting at or before the parent's left yields
    /// that left plus left spacing; otherwise left-to-right lines apply indents from the parent's
    /// left, and right-to-left lines use e, or at least the spaced left without absolute indents.
    /// </summary>
    private static int ComputeLeft(ParagraphContext d, int e) 
    {
        if (d.IsPositioned()) { return d.X(); }
        var x = NodeSpacing.GetLeftSpacing(d);
        var y = d.Parent().Left + x;
        if (e <= d.Parent().Left) { return y; }
        int left; if (!d.IsRightToLeft()) { left = ApplyIndents(d, e, d.Parent().Left); } else { left = d.GetDocumentNode().IsAbsoluteIndents() ? e : System.Math.Max(e, y); }
        return left;
    }

    /// <summary>
    /// With absolute indents the base is e and indents apply only when the format uses them;
    /// otherwise the base is origin x and the result is kept at least e. A negative first-line
    /// indent is added back as a hanging amount on later lines. Example: non-absolute, non-flow,
    /// origin 0, e 0, left 720, first-line -360 gives 720 for the first line and 1080 for later
    /// ones.
    /// </summary>
    private static int ApplyIndents(ParagraphContext d, int e, int x) 
    { 
        int y; int leftIndent; leftIndent = d.GetFormatting().LeftIndent(); var firstLineIndent = d.GetFormatting().FirstLineIndent(); 
        bool hanging, absolute; 
        var hangingIndent = -firstLineIndent; var positive = firstLineIndent >= 0; 
        hanging = !positive; 
        absolute = d.GetDocumentNode().IsAbsoluteIndents(); 
        var useIndents = d.GetFormatting().GetParagraphFormat().UsesIndents(); 
        y = absolute ? e : x; 
        if (d.IsFirstLine()) {
            if (absolute) {
                if (useIndents) {
                    y += leftIndent; 
                } 
            } 
            else {
                if (hanging && !(d.GetDocumentNode().IsFlowMode())) {
                    y = e + leftIndent; 
                } 
                else {
                    y += leftIndent; 
                    y = System.Math.Max(e, y);
                } 
            }
            if (positive) {
                y += firstLineIndent; 
            }
        } 
        else {
            if (absolute) { 
                if (useIndents) {
                    y += leftIndent;
                    if (hanging) {
                        y += hangingIndent; 
                    }
                }
            } 
            else {
                y += leftIndent;
                if (hanging) {
                    y += hangingIndent; 
                }
                y = System.Math.Max(e, y);
            }
        } 
        return y;
    }

    /// <summary>
    /// Node d must be breakable or punctuation text, not code 9244 or 9752, not suppressed and not
    /// ending in a hyphen, en dash or em dash; its previous visible node must exist, be breakable
    /// or punctuation text, and not be suppressed.
    /// </summary>
    private static bool CanWrapAfter(LayoutNode11 d) 
    {
        var e = d.IsText() && d.IsPunctuation(); 
        if (!NodeTypes.IsBreakable(d.StoryTypeCode) && !e) { return false; } 
        if (d.StoryTypeCode == 9244) { return false; } 
        if (d.IsText() && !d.IsPunctuation()) { return false; } 
        if (d.IsSuppressed()) { return false; }
        if (d.StoryTypeCode == 9752) { return false; }
        var x = d.Text[d.Text.Length - 1];
        if (x == '-' || x == '–' || x == '\u2014') { return false; }
        LayoutNode11 y = ElementCursor.SkipHidden(d.PreviousNode()); if (y == null) { return false; } var previousPunctuation = y.IsText() && y.IsPunctuation(); if (!NodeTypes.IsBreakable(y.StoryTypeCode) && !previousPunctuation) { return false; } 
        return !y.IsSuppressed();
    }

    /// <summary>
    /// True when the tail node has code 12803 and, with a predecessor present, is wider than the
    /// line in flow mode or sits on a different line from a visible predecessor.
    /// </summary>
    private static bool EndsWithWideTab(ParagraphContext d)
    {
        LayoutNode11 e = ElementCursor.SkipHidden(d.GetTailNode());
        if (e.StoryTypeCode != 12803) return false;
        LayoutNode11 x = ElementCursor.SkipHidden(e.PreviousNode());
        if (x == null) { return false; }
        var y = !(e.GetLine() == x.GetLine());
        var visible = x.IsVisible();
        if (d.GetDocumentNode().IsFlowMode() && e.Width() > d.Width()) return true;
        return y & visible;
    }

    /// <summary>
    /// For lines not forced to fit, ending in a space: walks back over the spaces summing the
    /// widths of nodes passed, including the first non-space node unless it is hidden, where the
    /// last space ends the run instead. Overflows when that end's Right() less the sum exceeds the
    /// line width; reaching the start returns false.
    /// </summary>
    private static bool TrailingSpaceOverflows(ParagraphContext d, bool e) 
    {
        if (e) { return false; }
        LayoutNode11 x = ElementCursor.SkipHidden(d.GetTailNode());
        if (x.ContentKind() != ContentKind2.Space) { return false; }
        LayoutNode11 y = x; var spaceWidth = 0; LayoutNode11 previous; do {
        previous = y;
        y = ElementCursor.SkipHidden(previous.PreviousNode());
        if (y == null) { return false; }
        spaceWidth += y.GetWidth();
        } while (y.ContentKind() == ContentKind2.Space);
        LayoutNode11 end = y; if (!y.IsVisible()) { end = previous; spaceWidth -= y.GetWidth(); }
        return !(end.Right() - spaceWidth <= d.Width());
    }

    /// <summary>
    /// Starts from the first line's height (at least 1) and takes the maximum over d and the lines
    /// back to, but not including, the first line.
    /// </summary>
    private static int GetMaxLineHeight(ParagraphContext d) { ParagraphContext e = d.FirstLine();
    int x = System.Math.Max(e.Height(), 1); for (ParagraphContext y = d; y != e; y = y.PreviousLine()) { x = System.Math.Max(x, y.Height()); } return x; }

    /// <summary>
    /// The predecessor must end in a 21513 terminator; the band of its tallest line height directly
    /// above this line's Y is then tested.
    /// </summary>
    private bool IsPreviousLineNarrowed(ParagraphContext d) 
    {
        if (d.IsLastChild() || d.PreviousSibling() == null) { return false; }
        if (d.PreviousLine().GetTerminator().StoryTypeCode != 21513) { return false; }
        var e = GetMaxLineHeight(d.PreviousLine());
        FitResult x = GetFitResult(d.Y() - e, e); 
        return IsNarrowed(x);
    }

    /// <summary>
    /// The default offset is one less than the height, e.g. 239 for a 240 band.
    /// </summary>
    private FitResult GetFitResult(int d, int e) { return GetFitResult(d, e, e - 1); }

    /// <summary>
    /// Without table content the area becomes the result directly. Otherwise the area moves into
    /// page coordinates, the content band loses space after (less descent under Exactly spacing,
    /// less extra leading in flow mode) and, outside flow mode, space before, with a minimum of 1;
    /// a 1-unit probe keeps the full band. The result is moved back by the page offset.
    /// </summary>
    private FitResult GetFitResult(int d, int e, int x) 
    {
        var areaLeft = GetLayoutArea().X; int contentHeight, spaceAfter; Point offset = GetPageOffset(); var area = new Rectangle(areaLeft - offset.X, d, GetLayoutArea().Width, e); if (!HasTableContent()) { return new FitResult(area, e); } offset = GetPageOffset(); 
        if (!offset.IsEmpty) { var areaX = area.X; offset = GetPageOffset(); var shiftedX = areaX + offset.X; var areaY = area.Y; offset = GetPageOffset(); area = new Rectangle(shiftedX, areaY + offset.Y, area.Width, area.Height); }
        var spaceBefore = GetParagraph().GetLineMetrics().GetSpaceBefore(); spaceAfter = GetParagraph().GetLineMetrics().GetSpaceAfter(); if (GetParagraph().GetFormatting().GetParagraphFormat().LineSpacingRule() == LineSpacingRule.Exactly) { spaceAfter -= GetParagraph().GetLineMetrics().Descent; }
        var rowTop = area.Y; var rowHeight = area.Height; var flow = GetParagraph().GetDocumentNode().IsFlowMode(); if (flow && spaceAfter > 0) { spaceAfter -= GetParagraph().GetLineMetrics().ExtraLeading; rowHeight = System.Math.Max(1, e - spaceAfter); } 
        var contentTop = area.Y; contentHeight = area.Height - spaceAfter; if (!flow) { contentTop += spaceBefore; contentHeight -= spaceBefore; } contentHeight = System.Math.Max(1, contentHeight); if (e == 1) { contentTop = area.Y; contentHeight = e; }
        var result = GetTableLayout().LayoutColumns(area, rowTop, rowHeight, contentTop, contentHeight, x, GetLayoutItem());
        // Bands under 1000 high get a second 1000-high probe; if its next top equals the probe
        // bottom, that replaces the result's NextTop.
        if (e < 1000) { rowHeight = 1000; contentTop = rowTop; contentHeight = 1000; x = 999; area = new Rectangle(area.X, area.Y, area.Width, 1000); var probe = GetTableLayout().LayoutColumns(area, rowTop, rowHeight, contentTop, contentHeight, x, GetLayoutItem()); if (probe.NextTop() == area.Bottom) { result.SetNextTop(probe.NextTop()); } }
        offset = GetPageOffset(); if (!offset.IsEmpty) { var shifted = result; offset = GetPageOffset(); var dx = -offset.X; offset = GetPageOffset(); shifted.Offset(dx, -offset.Y); }
        return result;
    }

    /// <summary>
    /// Columns are laid out only for a table layout with children that is not a cell node.
    /// </summary>
    private bool HasTableContent() { if (GetTableLayout() == null || GetTableLayout().GetChildren().GetCount() == 0) { return false; } return !GetTableLayout().IsCellNode(); }

    private LayoutItem4 GetLayoutItem() { return GetParagraph().GetLayoutItem(); }
    private Point GetPageOffset() { return pageOffset; }

    private void SetPageOffset(Point d) 
    { 
        pageOffset = d; 
    }

    private Rectangle GetLayoutArea() 
    { 
        return layoutArea; 
    }

    private void SetLayoutArea(Rectangle d) 
    { 
        layoutArea = d; 
    }

    private ParagraphContext GetParagraph() { return paragraph; }

    private void SetParagraph(ParagraphContext d) 
    { 
        paragraph = d; 
    }

    private TableLayout GetTableLayout() { return tableLayout; }


    private void SetTableLayout(TableLayout d) 
    { 
        tableLayout = d; 
    }
}
