/*
 * Builds the LineBox for one paragraph or table cell within a row: its measured content height,
 * the space above and below it, its vertical alignment, a style index and any field marker. The
 * caller first sets state through the setters (paragraph or cell, current row, offsets, metrics,
 * frame). It may then fold more rows into the current one with MergeIntoPrevious, and finally
 * calls GetAlignment to produce the box. The content height is measured lazily and kept in
 * cachedHeight, which uses double.MinValue to mean "not measured"; changing row content or calling
 * Reset restores that marker. A null cell means the object works on a paragraph alone, while a set
 * cell lets the cell's formatting drive alignment, borders and shading. The font list and the
 * referencedRows list are shared with the caller and grow as boxes are built.
 */
using System;
using System.Collections.Generic;

internal sealed class CellLayout2 : IParagraphFormat
{
    private ZenbeMex.Paragraph paragraph;
    private ZenbeMex.Tables.Cell cell;
    private int spaceBefore;
    private int indentRight;
    private LineBox pendingResult;
    private IBuildContext currentRow;
    private bool isFloating;
    private double topOffset;
    private double bottomOffset;
    private bool isCollapsed;
    private ShapeLayout2 frameInfo;
    private double availableWidth;
    private double padding;
    private LayoutContext9 metrics;
    private double lineSpacingValue;
    /// <summary>
    /// Shared with the caller: each reference-kind field appends its row here, and the row's
    /// position in this list is what the field result records.
    /// </summary>
    private readonly IList<IBuildContext> referencedRows;
    private readonly ZenbeMex.Document document;
    private readonly CultureCandidateList candidates;
    private readonly TextMeasurer measurer;
    private readonly LineLayout lineLayout;
    private readonly FontEntryList fonts;
    private LineBox lastResult;
    /// <summary>
    /// Starts at -1, and Reset restores -1 through SetAlignment, which writes this field.
    /// </summary>
    private int indentLeft = -1;
    private int columnSpan = 1;
    /// <summary>
    /// GetContentWidth uses this as the index of the first column edge, with indentRight as the
    /// number of columns spanned.
    /// </summary>
    private int spaceAfter = -1;
    /// <summary>
    /// double.MinValue marks the height as not yet measured; DefaultHeight measures on demand, and
    /// MergeIntoPrevious, ResetCache and Reset put the marker back.
    /// </summary>
    private double cachedHeight = double.MinValue;

    internal CellLayout2(ZenbeMex.Document document, CultureCandidateList candidates, TextMeasurer measurer, LineLayout lineLayout, FontEntryList fonts, IList<IBuildContext> referencedRows)
    {
        this.document = document;
        this.candidates = candidates;
        this.measurer = measurer;
        this.lineLayout = lineLayout;
        this.fonts = fonts;
        this.referencedRows = referencedRows;
    }

    /// <summary>
    /// Produces the finished box. It registers a style key, attaches any field marker and fills in
    /// the spacing, collapse state, total height and explicit height, and it keeps the box as
    /// LastResult.
    /// </summary>
    public LineBox GetAlignment()
    {
        // A paragraph with neither a row nor a frame gets the empty box, so no style key or field
        // work is done for it.
        if (IsParagraphOnly() && !HasRowData())
        {
            return CreateEmptyLineBox();
        }
        SetLastResult(new LineBox(GetIndentLeft(), GetSpaceAfter(), GetIndentRight(), false, FrameInfo() != null));
        FieldMarker marker = GetFieldMarker();
        // A cell with no row still gets a style key, built from its first paragraph's break font;
        // only paragraph-only boxes need a row here.
        StyleKey key = IsParagraphOnly() ? CreateParagraphStyleKey(marker.Kind()) : CreateCellStyleKey(marker.Kind());
        // The key is registered through fonts.AddUnique, and the index it returns becomes the
        // box's style index.
        LastResult().SetStyleIndex(fonts.AddUnique(key));
        ApplyFieldMarker(LastResult(), marker);
        LastResult().SetHasSpacing(HasSpacing());
        LastResult().SetCollapsed(IsCollapsed());
        LastResult().SetHeight(TotalHeight());
        LastResult().SetExplicitHeight(GetExplicitHeight());
        return LastResult();
    }

    internal void Reset()
    {
        SetParagraph(null);
        SetCell(null);
        SetAlignment(-1);
        CellOrdinal(0);
        ColumnSpan(1);
        SetIndentLeft(-1);
        SetSpaceBefore(0);
        SetCurrentRow(null);
        SetFloating(false);
        SetTopOffset(0d);
        SetBottomOffset(0d);
        SetCollapsed(false);
        SetFrameInfo(null);
        SetAvailableWidth(0d);
        SetPadding(0d);
        SetLineSpacingValue(0d);
        cachedHeight = double.MinValue;
        lastResult = null;
        SetPendingResult(null);
    }

    /// <summary>
    /// Joins another row's runs onto the current row, placing them before it when prepend is true
    /// and after it otherwise. A fixed separator string from the string table marks the join, and
    /// runs that meet at the join with equal fonts are merged into one run.
    /// </summary>
    internal void MergeIntoPrevious(IBuildContext row, bool prepend)
    {
        // Null rows and rows without runs are ignored and leave the cached height untouched.
        if (row == null || row.FirstRun() == null)
        {
            return;
        }
        // The row content is about to change, so the measured height is discarded.
        cachedHeight = double.MinValue;
        if (CurrentRow() == null)
        {
            SetCurrentRow(row);
            return;
        }
        // A held row with no runs is replaced outright, because there is nothing in it to merge.
        if (CurrentRow().FirstRun() == null)
        {
            SetCurrentRow(row);
            return;
        }
        // Prepend trace: incoming runs A,B before current C,D. B gets the separator. If B's font
        // equals C's, C becomes "B+sep+C" and only A is inserted, giving A,(B sep C),D; otherwise
        // A and B are both inserted, giving A,B,C,D.
        if (prepend)
        {
            IRunNode last = row.LastRun();
            last.SetText(last.GetText() + StringTable2.Lookup(-2076937034));
            bool sameFont = row.LastRun().GetFont().Equals(CurrentRow().FirstRun().GetFont());
            if (sameFont)
            {
                CurrentRow().FirstRun().SetText(row.LastRun().GetText() + CurrentRow().FirstRun().GetText());
            }
            // The insert index i keeps the incoming runs in their original order at the front of
            // the current row.
            for (int i = 0; i < row.Runs().GetCount() - (sameFont ? 1 : 0); i++)
            {
                CurrentRow().Runs().Insert(i, row.Runs()[i]);
            }
            return;
        }
        // Append trace: current X,Y and incoming P,Q. Y gets the separator. If P's font equals
        // Y's, P's text is added to Y and the loop skips P, giving X,(Y sep P),Q; otherwise the
        // result is X,Y,P,Q.
        IRunNode tail = CurrentRow().LastRun();
        tail.SetText(tail.GetText() + StringTable2.Lookup(-2076937034));
        bool merge = row.FirstRun().GetFont().Equals(CurrentRow().LastRun().GetFont());
        if (merge)
        {
            IRunNode target = CurrentRow().LastRun();
            target.SetText(target.GetText() + row.FirstRun().GetText());
        }
        foreach (IRunNode run in row.Runs())
        {
            // The merge flag is true only for the first run, and only when its text was already
            // folded into the tail, so exactly that run is skipped.
            if (merge)
            {
                merge = false;
            }
            else
            {
                CurrentRow().Runs().Add(run);
            }
        }
    }

    /// <summary>
    /// An empty or framed layout returns only the top offset. Otherwise the result is the space
    /// above plus, unless alignment is Bottom, the measured default height.
    /// </summary>
    internal double ComputeHeight()
    {
        if (!HasRowData() || FrameInfo() != null)
        {
            return TopOffset();
        }
        switch (Alignment())
        {
            case WarningKind.Top:
                return SpaceAbove() + DefaultHeight();
            case WarningKind.Bottom:
                return SpaceAbove();
            case WarningKind.Center:
                return SpaceAbove() + DefaultHeight();
            default:
                return SpaceAbove() + DefaultHeight();
        }
    }

    internal void ResetCache()
    {
        cachedHeight = double.MinValue;
    }

    /// <summary>
    /// Compares the two offsets. Top is chosen when top is zero or bottom exceeds three times top;
    /// Bottom is chosen when top exceeds three times bottom; otherwise Center, which a collapsed
    /// layout turns into Top. Examples: top 2, bottom 10 gives middle 6 and 2 &lt; 4, so Top; top
    /// 10, bottom 2 gives Bottom; 5 and 5 gives Center.
    /// </summary>
    private WarningKind ComputeAutoAlignment()
    {
        double middle = (TopOffset() + BottomOffset()) / 2d;
        if (MathUtil.IsZero(TopOffset()) || TopOffset() < middle - TopOffset())
        {
            return WarningKind.Top;
        }
        if (BottomOffset() < middle - BottomOffset())
        {
            return WarningKind.Bottom;
        }
        if (IsCollapsedLayout())
        {
            return WarningKind.Top;
        }
        return WarningKind.Center;
    }

    /// <summary>
    /// Measures the row with the line layout at the indented content width. A cell that has no row
    /// and hides its mark measures 0. Otherwise the paragraph break font's text height is used. The
    /// result is stored in cachedHeight as well as returned.
    /// </summary>
    private double MeasureDefaultHeight()
    {
        double width = GetContentWidth(true);
        bool framed = FrameInfo() != null;
        if (CurrentRow() != null)
        {
            cachedHeight = lineLayout.MeasureHeight(CurrentRow(), width, framed);
        }
        else if (!IsParagraphOnly() && GetCell().CellFormat.HideMark)
        {
            cachedHeight = 0d;
        }
        else
        {
            ZenbeMex.Font font = (IsParagraphOnly() ? GetParagraph() : GetCell().FirstParagraph).ParagraphBreakFont;
            cachedHeight = measurer.MeasureText(font.Name, font.Size, font.GetFontStyle(), false);
        }
        if (framed)
        {
            // A framed layout is enlarged, for example 10 becomes 10 × 1.2 + 1.5 = 13.5.
            cachedHeight = cachedHeight * 1.2 + 1.5;
        }
        return cachedHeight;
    }

    /// <summary>
    /// Returns NaN when no explicit height is needed, so the box can use its natural height. An
    /// empty layout always reports its total height.
    /// </summary>
    private double GetExplicitHeight()
    {
        if (!RequiresExtraSpace())
        {
            return double.NaN;
        }
        if (!HasRowData())
        {
            return TotalHeight();
        }
        double natural = measurer.MeasureRun(RowFont(), false);
        // If the total is within 0.05 of the natural height of the row's first-run font, no
        // explicit height is recorded.
        if (MathUtil.AreClose(TotalHeight(), natural, 0.05))
        {
            return double.NaN;
        }
        return TotalHeight();
    }

    /// <summary>
    /// The empty box has no start column (-1) and spans no columns (0), and it always records its
    /// total height as explicit.
    /// </summary>
    private LineBox CreateEmptyLineBox()
    {
        SetLastResult(new LineBox(GetIndentLeft(), -1, 0, false, false));
        LastResult().SetHasSpacing(HasSpacing());
        LastResult().SetCollapsed(IsCollapsed());
        LastResult().SetHeight(TotalHeight());
        LastResult().SetExplicitHeight(TotalHeight());
        return LastResult();
    }

    /// <summary>
    /// The width is the difference between two column edges, minus 7.5 per indent level when asked.
    /// Example: edges {0, 50, 120, 200}, spaceAfter 1, indentRight 2 gives 200 - 50 = 150; with
    /// indent level 2 it gives 150 - 15 = 135.
    /// </summary>
    private double GetContentWidth(bool withIndent)
    {
        return Metrics().GetColumnEdges()[GetSpaceAfter() + GetIndentRight()] - Metrics().GetColumnEdges()[GetSpaceAfter()] - (withIndent ? IndentLevel() * 7.5 : 0d);
    }

    /// <summary>
    /// Converts a length to whole 7.5-unit steps, capped at 255; for example 22.5 gives 3, and zero
    /// or negative gives 0.
    /// </summary>
    private static int ToIndentLevel(double value)
    {
        if (value <= 0d)
        {
            return 0;
        }
        return Math.Min(MathUtil.Round(value / 7.5), 255);
    }

    /// <summary>
    /// A framed or empty layout has no marker. Several runs give Multiple. A single run's text goes
    /// to the culture candidates for detection.
    /// </summary>
    private FieldMarker GetFieldMarker()
    {
        if (FrameInfo() != null)
        {
            return FieldMarker.None;
        }
        if (!HasRowData())
        {
            return FieldMarker.None;
        }
        if (CurrentRow().Runs().GetCount() > 1)
        {
            return FieldMarker.Multiple;
        }
        return candidates.Detect(CurrentRow().FirstRun().GetText());
    }

    /// <summary>
    /// Cell borders and shading come from the cell format. The font comes from the row's first run,
    /// or, when there is no row, from the cell's first paragraph break font taken as ASCII script.
    /// </summary>
    private StyleKey CreateCellStyleKey(FieldMarkerKind kind)
    {
        ParagraphLayoutInfo info = ParagraphLayoutInfo.Create(GetCell(), Metrics().GetOptions(), IndentLevel(), Alignment());
        BorderSet borders = BorderSet.FromBorders(GetCell().CellFormat.Borders);
        ShadingInfo shading = ShadingHelper.FromShading(GetCell().CellFormat.Shading);
        string markerName = GetMarkerName(kind);
        return new StyleKey(CurrentRow() != null ? CurrentRow().FirstRun().GetFont() : FontKey.FromFont(GetCell().FirstParagraph.ParagraphBreakFont, document, ScriptKind.Ascii), info, shading, borders, markerName);
    }

    /// <summary>
    /// Only the number, percent, currency and date kinds get a marker name; every other kind gets
    /// null.
    /// </summary>
    private static string GetMarkerName(FieldMarkerKind kind)
    {
        switch (kind)
        {
            case FieldMarkerKind.Number:
                return StringTable2.Lookup(-2076898735);
            case FieldMarkerKind.Percent:
                return StringTable2.Lookup(-2076661971);
            case FieldMarkerKind.Currency:
                return StringTable2.Lookup(-2076986043);
            case FieldMarkerKind.Date:
                return StringTable2.Lookup(-2076986079);
            default:
                return null;
        }
    }

    /// <summary>
    /// Center becomes Top when the layout is collapsed, and any value that is not Top, Center or
    /// Bottom maps to Bottom.
    /// </summary>
    private WarningKind FromVerticalAlignment(ZenbeMex.Tables.CellVerticalAlignment alignment)
    {
        switch (alignment)
        {
            case ZenbeMex.Tables.CellVerticalAlignment.Top:
                return WarningKind.Top;
            case ZenbeMex.Tables.CellVerticalAlignment.Center:
                if (!IsCollapsedLayout())
                {
                    return WarningKind.Center;
                }
                return WarningKind.Top;
            case ZenbeMex.Tables.CellVerticalAlignment.Bottom:
                return WarningKind.Bottom;
            default:
                return WarningKind.Bottom;
        }
    }

    /// <summary>
    /// Reference markers get a field code, a value flag when their value is not NaN, and, as the
    /// field result, the index of the row they add to referencedRows. All other kinds except None
    /// get their value formatted as the result.
    /// </summary>
    private void ApplyFieldMarker(LineBox box, FieldMarker marker)
    {
        if (marker.Kind() == FieldMarkerKind.None)
        {
            return;
        }
        if (marker.Kind() == FieldMarkerKind.Reference)
        {
            box.SetFieldCode(StringTable2.Lookup(-2076887514));
            if (!double.IsNaN(marker.Value()))
            {
                box.SetHasValue(true);
            }
        }
        if (IsReferenceKind(marker.Kind()))
        {
            referencedRows.Add(CurrentRow());
            // For example, the first reference on an empty list stores "0", and the next one
            // stores "1".
            box.SetFieldResult((referencedRows.Count - 1).ToString());
            return;
        }
        box.SetFieldResult(NumberFormatter3.Format(marker.Value()));
    }

    private static bool IsReferenceKind(FieldMarkerKind kind)
    {
        return kind == FieldMarkerKind.Reference;
    }

    /// <summary>
    /// CurrentRow must be non-null here, because its first run supplies the font.
    /// </summary>
    private StyleKey CreateParagraphStyleKey(FieldMarkerKind kind)
    {
        ParagraphLayoutInfo info = ParagraphLayoutInfo.Create(GetParagraph(), Metrics().GetOptions(), IndentLevel(), Alignment());
        ShadingInfo shading = ShadingHelper.FromShading(GetParagraph().ParagraphFormat.Shading);
        ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)GetParagraph().GetAncestor(ZenbeMex.NodeType.Shape);
        // A paragraph inside a shape whose stroke is visible takes its borders from that stroke
        // instead of the paragraph format.
        BorderSet borders = shape != null && shape.Stroke.Visible ? BorderSet.FromStroke(shape.Stroke) : BorderSet.FromBorders(GetParagraph().ParagraphFormat.Borders);
        string markerName = GetMarkerName(kind);
        return new StyleKey(CurrentRow().FirstRun().GetFont(), info, shading, borders, markerName);
    }

    /// <summary>
    /// True only when there is no spacing, no collapse and no row or frame.
    /// </summary>
    internal bool IsPlain()
    {
        return !HasSpacing() && !IsCollapsed() && !HasRowData();
    }

    internal ZenbeMex.Paragraph GetParagraph()
    {
        return paragraph;
    }

    internal void SetParagraph(ZenbeMex.Paragraph value)
    {
        paragraph = value;
    }

    internal ZenbeMex.Tables.Cell GetCell()
    {
        return cell;
    }

    internal void SetCell(ZenbeMex.Tables.Cell value)
    {
        cell = value;
    }

    public int GetIndentLeft()
    {
        return indentLeft;
    }

    /// <summary>
    /// Writes indentLeft, the value GetIndentLeft returns and the first LineBox argument.
    /// </summary>
    public void SetAlignment(int value)
    {
        indentLeft = value;
    }

    public int GetSpaceBefore()
    {
        return spaceBefore;
    }

    /// <summary>
    /// Writes spaceBefore, the value GetSpaceBefore returns.
    /// </summary>
    public void CellOrdinal(int value)
    {
        spaceBefore = value;
    }

    internal int ColumnSpan()
    {
        return columnSpan;
    }

    internal void ColumnSpan(int value)
    {
        columnSpan = value;
    }

    public int GetSpaceAfter()
    {
        return spaceAfter;
    }

    /// <summary>
    /// Writes spaceAfter, the start column index read by GetSpaceAfter and GetContentWidth.
    /// </summary>
    public void SetIndentLeft(int value)
    {
        spaceAfter = value;
    }

    public int GetIndentRight()
    {
        return indentRight;
    }

    /// <summary>
    /// Writes indentRight, the column count read by GetIndentRight.
    /// </summary>
    public void SetSpaceBefore(int value)
    {
        indentRight = value;
    }

    /// <summary>
    /// The explicit interface member hands back this same instance.
    /// </summary>
    CellLayout2 IParagraphFormat.GetLineSpacing()
    {
        return this;
    }

    internal LineBox LastResult()
    {
        return lastResult;
    }

    private void SetLastResult(LineBox value)
    {
        lastResult = value;
    }

    internal LineBox PendingResult()
    {
        return pendingResult;
    }

    internal void SetPendingResult(LineBox value)
    {
        pendingResult = value;
    }

    internal IBuildContext CurrentRow()
    {
        return currentRow;
    }

    internal void SetCurrentRow(IBuildContext value)
    {
        currentRow = value;
    }

    /// <summary>
    /// A frame counts as content even when no row is held.
    /// </summary>
    internal bool HasRowData()
    {
        return CurrentRow() != null || FrameInfo() != null;
    }

    internal bool IsFloating()
    {
        return isFloating;
    }

    internal void SetFloating(bool value)
    {
        isFloating = value;
    }

    internal double TopOffset()
    {
        return topOffset;
    }

    internal void SetTopOffset(double value)
    {
        topOffset = value;
    }

    internal double BottomOffset()
    {
        return bottomOffset;
    }

    internal void SetBottomOffset(double value)
    {
        bottomOffset = value;
    }

    /// <summary>
    /// Tests the sum of the offsets, so offsets that cancel out count as no spacing.
    /// </summary>
    internal bool HasSpacing()
    {
        return !MathUtil.IsZero(TopOffset() + BottomOffset());
    }

    internal bool IsCollapsed()
    {
        return isCollapsed;
    }

    internal void SetCollapsed(bool value)
    {
        isCollapsed = value;
    }

    internal ShapeLayout2 FrameInfo()
    {
        return frameInfo;
    }

    internal void SetFrameInfo(ShapeLayout2 value)
    {
        frameInfo = value;
    }

    internal double AvailableWidth()
    {
        return availableWidth;
    }

    internal void SetAvailableWidth(double value)
    {
        availableWidth = value;
    }

    /// <summary>
    /// A floating, non-collapsed layout is always centered. Otherwise a cell follows its vertical
    /// alignment, and a bare paragraph derives its alignment from the offsets.
    /// </summary>
    internal WarningKind Alignment()
    {
        if (!IsCollapsedLayout() && IsFloating())
        {
            return WarningKind.Center;
        }
        if (!IsParagraphOnly())
        {
            return FromVerticalAlignment(GetCell().GetCellFormatting().GetVerticalAlignment());
        }
        return ComputeAutoAlignment();
    }

    /// <summary>
    /// A collapsed empty layout leaves out the measured height, so it contributes only its offsets
    /// and padding.
    /// </summary>
    internal double TotalHeight()
    {
        if (!HasRowData() && IsCollapsed())
        {
            return SpaceAbove() + SpaceBelow() + Padding();
        }
        return DefaultHeight() + SpaceAbove() + SpaceBelow() + Padding();
    }

    internal double Padding()
    {
        return padding;
    }

    internal void SetPadding(double value)
    {
        padding = value;
    }

    internal LayoutContext9 Metrics()
    {
        return metrics;
    }

    internal void SetMetrics(LayoutContext9 value)
    {
        metrics = value;
    }

    /// <summary>
    /// Extra space is needed when any of these holds: a row spanning more than one column; a frame;
    /// a collapsed layout; an empty cell that hides its mark; an empty layout whose height differs
    /// from the default font height by more than 15%; or offsets larger than 5% of the height.
    /// </summary>
    internal bool RequiresExtraSpace()
    {
        if (HasRowData() && GetIndentRight() > 1 || (FrameInfo() != null || IsCollapsed() || !HasRowData() && !IsParagraphOnly() && GetCell().CellFormat.HideMark))
        {
            return true;
        }
        // Example: a default font height of 12 and a measured height of 14 differ by 2/12 ≈ 0.167,
        // which is over 0.15.
        if (!HasRowData() && Math.Abs(DefaultFontHeight() - DefaultHeight()) / DefaultFontHeight() > 0.15)
        {
            return true;
        }
        if (!HasSpacing())
        {
            return false;
        }
        // Example: a height of 12 and offsets summing to 1 gives 1 > 0.6, so true.
        return TopOffset() + BottomOffset() > DefaultHeight() * 0.05;
    }

    public double GetLineSpacingValue()
    {
        return lineSpacingValue;
    }

    public void SetLineSpacingValue(double value)
    {
        lineSpacingValue = value;
    }

    /// <summary>
    /// Measures only when the sentinel is present, so repeated height queries reuse one
    /// measurement.
    /// </summary>
    private double DefaultHeight()
    {
        if (MathUtil.AreEqual(cachedHeight, double.MinValue))
        {
            cachedHeight = MeasureDefaultHeight();
        }
        return cachedHeight;
    }

    /// <summary>
    /// The level is 0 when no available width is set or when 45% of the content width is under one
    /// 7.5 step. Otherwise the available width is capped at 45% of the content width. Example:
    /// width 100 and available 30 gives 30/7.5 = 4; available 80 is capped at 45, giving 6.
    /// </summary>
    private int IndentLevel()
    {
        if (MathUtil.IsZero(AvailableWidth()))
        {
            return 0;
        }
        double width = GetContentWidth(false);
        if (width * 0.45 < 7.5)
        {
            return 0;
        }
        return ToIndentLevel(AvailableWidth() / width <= 0.45 ? AvailableWidth() : width * 0.45);
    }

    private FontKey RowFont()
    {
        return CurrentRow().FirstRun().GetFont();
    }

    /// <summary>
    /// Top alignment puts all offset space below, Bottom puts it all above, and Center splits it:
    /// top 4 and bottom 6 give 5 above and 5 below. A collapsed empty layout keeps the raw offsets.
    /// </summary>
    private double SpaceAbove()
    {
        if (IsCollapsed() && !HasRowData())
        {
            return TopOffset();
        }
        switch (Alignment())
        {
            case WarningKind.Top:
                return 0d;
            case WarningKind.Bottom:
                return TopOffset() + BottomOffset();
            case WarningKind.Center:
                return (TopOffset() + BottomOffset()) / 2d;
            default:
                return TopOffset();
        }
    }

    /// <summary>
    /// This mirrors SpaceAbove, so for every alignment the two together use the sum of both
    /// offsets.
    /// </summary>
    private double SpaceBelow()
    {
        if (IsCollapsed() && !HasRowData())
        {
            return BottomOffset();
        }
        switch (Alignment())
        {
            case WarningKind.Top:
                return BottomOffset() + TopOffset();
            case WarningKind.Bottom:
                return 0d;
            case WarningKind.Center:
                return (TopOffset() + BottomOffset()) / 2d;
            default:
                return BottomOffset();
        }
    }

    private bool IsCollapsedLayout()
    {
        return IsCollapsed();
    }

    /// <summary>
    /// This is the baseline for the 15% comparison in RequiresExtraSpace, measured from the font
    /// list's default font.
    /// </summary>
    private double DefaultFontHeight()
    {
        return measurer.MeasureRun(fonts.GetDefaultFont().Origin(), false);
    }

    /// <summary>
    /// A null cell selects the paragraph-only paths throughout.
    /// </summary>
    private bool IsParagraphOnly()
    {
        return GetCell() == null;
    }
}
