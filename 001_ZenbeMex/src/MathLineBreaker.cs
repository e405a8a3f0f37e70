/*
 * Splits a measured formula into rows so that each row stays narrower than a given width, and
 * builds a frame of rows that replaces the formula's children. Children are measured and split at
 * separator text. Each piece then flows through AddItem, which either places it on the current row
 * or, if it overflows, opens a row, flattens a delimiter or descends into its children. Pending
 * content is gathered in a shared accumulator and committed into currentRow, and rowWidth tracks
 * the used width including the row's start indent. A layout that overflows may restart from
 * scratch only once, with a zero first-line indent. Afterwards rows may be merged, and rows that
 * begin with an operator get indents, a line gap and a shift.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
///     Puts math objects into rows so that the length is not bigger than the available width.
/// </summary>
internal sealed class MathLineBreaker {
    #region static

    /// <summary>
    /// A formula with direct alignment points is broken per segment; otherwise the whole formula is
    /// treated as one row.
    /// </summary>
    internal static void BreakLine(LayoutItem2 item, float maxWidth) {
        MathLineBreaker breaker = new MathLineBreaker(maxWidth);
        if (HasAlignmentPoints(item)) {
            breaker.BreakAlignedRows(item);
            return;
        }
        breaker.BreakRow(item);
    }
    
    #endregion
    #region private methods
    /// <summary>
    /// Children between alignment points become separate rows of one frame, and the alignment
    /// points themselves are dropped.
    /// </summary>
    private void BreakAlignedRows(LayoutItem2 item) {
        var officeMath = item.GetOfficeMath();
        var context = item.GetContext();

        LayoutFrame alignedFrame = new LayoutFrame(context, officeMath);
        
        var row = new LayoutItem2(context, officeMath);
        alignedFrame.AddChild(row);
        
        foreach (LayoutItem2 child in item.GetChildren()) {
            if (child is AlignmentPoint) {
                // A fresh breaker is used for each segment, so frame, rowWidth, accumulator and
                // the restart flag never carry over from one segment to the next.
                new MathLineBreaker(maxWidth).BreakRow(row);
                row = new LayoutItem2(context, officeMath);
                alignedFrame.AddChild(row);
            } else {
                row.AddChild(child);
            }
        }
        
        // The segment after the last alignment point, or the only one if the point was the last
        // child, still has to be broken here.
        new MathLineBreaker(maxWidth).BreakRow(row);
        item.GetChildren().Clear();
        item.GetChildren().Add(alignedFrame);
    }
    
    private void BreakRow(LayoutItem2 item) {
        if (!NeedsBreaking(item)) {
            return;
        }

        // Kept so that Restart can lay out the same formula again from its first child.
        formula = item;
        MathContext context = item.GetContext();

        StartFrame(item, context);
        AddChildren(item, true);
        FinishFrame(frame);
        // Indents use the finished frame's rows, so this must run after FinishFrame has committed
        // the last pending content.
        ApplyIndents(item);
        
        item.GetChildren().Clear();
        item.GetChildren().Add(frame);
    }
    
    private void StartFrame(LayoutItem2 item, MathContext context) {
        ZenbeMex.Math.OfficeMath officeMath = item.GetOfficeMath();
        frame = new LayoutFrame(context, officeMath);
        
        LayoutItem2 firstRow = new LayoutItem2(context, officeMath);
        
        ComputeIndents(item);
        // firstLineIndent may be negative, as ComputeIndents subtracts the operator indent from
        // the margin. The row's own indent is clamped at 0, but the field keeps the negative value
        // for the width checks.
        firstRow.SetIndent(Math.Max(firstLineIndent, 0));

        frame.AddChild(firstRow);
    }

    private void AddChildren(LayoutItem2 item, bool checkRestart) {
        for (var i = 0; i < item.GetChildren().Count; i++)
        {
            // After a Restart has re-laid out every child with checkRestart false, the outer pass
            // stops here so that no child is added twice.
            if (checkRestart && !allowRestart)
            {
                return;
            }
            item.GetChildren()[i].Measure();
            var parts = SplitText(item.GetChildren()[i], item.GetContext());
            foreach (var part in parts)
            {
                AddItem(part, checkRestart);
            }
        }
    }

    private static LayoutItem2[] SplitText(LayoutItem2 item, MathContext context) {
        // Only a MathRun whose text contains the separator text is split; anything else passes
        // through as a one-element array.
        if (!(item is MathRun run) || !run.GetText().Contains(StringTable2.Lookup(-2076761678))) {
            return new[] {item};
        }

        var pieces = run.GetText().Split(new[] {StringTable2.Lookup(-2076761678)}, StringSplitOptions.None);
        var texts = new List<string>();

        bool isEmpty;
        bool previousEmpty = false;
        // Each separator becomes a run of its own and empty pieces never do. For example, a text
        // with one separator in the middle gives three runs: the piece before it, the separator
        // and the piece after it. A text ending in the separator gives the piece and one separator
        // run, because the final empty piece is skipped. Two adjacent separators give two
        // separator runs.
        for (var i = 0; i < pieces.Length; i++) {
            string piece = pieces[i];
            isEmpty = string.IsNullOrEmpty(piece);
            switch (i)
            {
                case > 0 when !previousEmpty:
                    texts.Add(StringTable2.Lookup(-2076761678));
                    break;
            }

            switch (i != pieces.Length - 1 || !isEmpty)
            {
                case true:
                    texts.Add(isEmpty ? StringTable2.Lookup(-2076761678) : piece);
                    break;
            }

            previousEmpty = isEmpty;
        }

        var items = new LayoutItem2[texts.Count];
        
        for (var i = 0; i < texts.Count; i++) {
            // Each run copies the properties of the original item and is measured immediately, so
            // width checks can use it at once.
            items[i] = CreateRun(texts[i], item, context);
        }

        return items;
    }
    
    private void ApplyIndents(LayoutItem2 item) {
        SetRowIndents(item);
        var paragraph = item.GetNode().ParentParagraph;
        // The scale is 0 when the converted paragraph font size is 12, 0.5 at 18, and negative
        // below 12. The gap is the first child's font height times this scale.
        float scale = (float) UnitConverter.ConvertSize(paragraph.GetParagraphAttribute(ParagraphPropertyId.FontSize).GetValue()) / 12f - 1f;
        frame.SetLineGap(LayoutAdjuster.GetFontHeight(item.GetChildren()[0].GetLeaf().GetStyle()) * scale);
        ShiftOperatorRows();
    }

    private void ShiftOperatorRows()
    {
        for (var i = 0; i < frame.GetChildren().Count; i++)
        {
            LayoutItem2 row = frame.GetRow(i);
            
            if (row.GetChildren().Count == 0)
            {
                continue;
            }
            var firstRun = row.GetChildren()[0] as MathRun;
            if (firstRun == null || string.IsNullOrEmpty(firstRun.GetText()))
            {
                continue;
            }
            // Runs starting with '/' are left in place even when that character counts as an
            // operator.
            if (firstRun.GetText()[0] == '/')
            {
                continue;
            }
            // Check if first character is an operator
            if (!SymbolCatalog.IsOperator(firstRun.GetText()[0]))
            {
                continue;
            }
            // Describes the run's area without its first operatorIndent of width. It is used as
            // the clip and measure area only when the shift below applies.
            var bounds = new RectangleF(firstRun.GetBounds().X + operatorIndent, firstRun.GetBounds().Y, firstRun.GetBounds().Width - operatorIndent, firstRun.GetBounds().Height);

            if (firstRun.GetRenderInfo().GetTransform() == null)
            {
                firstRun.GetRenderInfo().SetTransform(new TransformMatrix());
            }

            // Negative inset
            if (firstLineIndent < 0 || rowWidth > maxWidth) {
                // Prepending moves the run left by operatorIndent in its own coordinates, and the
                // clip then hides what lies outside the narrowed bounds.
                firstRun.GetRenderInfo().GetTransform().Translate(-operatorIndent, 0f, MatrixOrder.Prepend);
                firstRun.GetRenderInfo().SetClip(PathData.FromRectangle(bounds));
                firstRun.Measure(bounds);
            }
        }
    }
    
    private void SetRowIndents(LayoutItem2 item) {
        var first = item.GetChildren()[0];
        var padding = first.GetPadding();
        
        // Example: a padding of 2 and a first-child height of 10 give a left indent of 4 and a
        // hanging indent of 7, each then increased by the delimiter width when the item has
        // delimiters.
        var leftIndent = padding * 2;
        var hangingIndent = padding + first.GetHeight() / 2;

        if (item.HasDelimiters())
        {
            var delimiterWidth = LayoutAdjuster.GetDelimiterWidth(first);
            leftIndent += delimiterWidth;
            hangingIndent += delimiterWidth;
        }

        // Calculate line indents
        for (var i = 0; i < frame.GetChildren().Count; i++)
        {
            LayoutAdjuster.SetIndents(frame.GetRow(i), leftIndent, hangingIndent);
        }
    }
    
    private void ComputeIndents(LayoutItem2 item) {
        LayoutItem2 first = item.GetChildren().Count > 0 ? item.GetChildren()[0] : item;
        // Example: a space width of 5 gives an operatorIndent of 5.5. With a left margin of 0,
        // firstLineIndent becomes -5.5.
        operatorIndent = SymbolCatalog.GetSpaceWidth(first)*1.1f;
        float leftMargin = (float) UnitConverter.ConvertLength(item.GetContext().GetProperties().GetMathSettings().LeftMargin.ToTwips());
        firstLineIndent = leftMargin - operatorIndent;
    }

    private void FinishFrame(LayoutFrame target) {
        // Pending aligned content that would overflow the current row may cancel the first row's
        // indent, and it starts a fresh row when the last row already has children.
        if (accumulator.HasAlignment() && rowWidth + accumulator.GetPendingWidth() >= maxWidth) {
            float indent = LayoutAdjuster.IsAligned(accumulator.GetLastAlignment()) ? operatorIndent : 0f;
            if (accumulator.GetPendingWidth() + firstLineIndent > maxWidth || rowWidth + indent > maxWidth) {
                target.GetFirstRow().SetIndent(0);
            }

            if (target.GetLastRow().GetChildren().Count > 0) {
                StartRow(target);
            }
        }

        bool lastIsAligned = LayoutAdjuster.IsAligned(accumulator.GetLastAlignment());
        int lastIndex = currentRow.GetChildren().Count - 1;
        bool rowEndsAligned = lastIndex >= 0 && LayoutAdjuster.IsAligned(currentRow.GetChildren()[lastIndex]);

        // A row that ends in an aligned item and is followed by pending aligned content gets a new
        // row, so the two are not committed together.
        var needsNewRow = lastIsAligned && rowEndsAligned && target.GetLastRow().GetChildren().Count > 0;
        if (needsNewRow) {
            StartRow(target);
        }

        CommitRow();

        // A row that begins with an operator and holds more than the indent is joined to the
        // previous row, if EstimateWidth says both fit.
        if (currentRow.GetChildren().Count > 0 && IsOperatorRun(currentRow.GetChildren()[0]) && rowWidth > firstLineIndent) {
            JoinWithPreviousRow();
        }

        JoinTrailingSeparator();
    }
    
    private void AddItem(LayoutItem2 item, bool checkRestart) {
        // This lets placements still queued in AddBreakable's loop return at once after a restart.
        if (checkRestart && !allowRestart) {
            return;
        }
        
        // Rows may have been added or merged since the last call, so the current row is re-read
        // from the frame each time.
        currentRow = frame.GetLastRow();
        
        // A manual break commits pending content to the old row before starting the new row
        // aligned to the break.
        if (item.GetProperties().GetManualBreak() != null) {
            if (!accumulator.IsEmpty()) {
                CommitRow();
            }
            StartRow(item);
        }

        //
        // no linebreak needed
        //
        if (Fits(item) || !item.CanBreak()) {
            PlaceItem(item);
            return;
        }

        AddBreakable(item, checkRestart);
    }
    
    private void AddBreakable(LayoutItem2 item, bool checkRestart) {
        // PrepareBreak may open a new row, so it runs before the pending content is committed to
        // the current row.
        PrepareBreak(item);
        
        if (!accumulator.IsEmpty()) {
            CommitRow();
        }

        // If even the flattened item does not fit, its children are placed one by one, and each
        // may break further through AddItem.
        var flattened = FlattenDelimiter(item);
        if (flattened.GetChildren().Count == 0 || Fits(flattened)) {
            PlaceItem(flattened);
            return;
        }

        foreach (LayoutItem2 child in flattened.GetChildren()) {
            AddItem(child, checkRestart);
        }
    }

    /// <summary>
    /// An unfinished non-operator alignment forces a new row once the row holds more than its
    /// indent or the frame already has several rows. Otherwise a row is opened only when the
    /// pending content plus this item exceeds maxWidth.
    /// </summary>
    private void PrepareBreak(LayoutItem2 item) {
        if (item == null) {
            return;
        }

        if (accumulator.HasAlignment() && !IsOperatorRun(accumulator.GetLastAlignment())) {
            if (rowWidth > firstLineIndent || frame.GetChildren().Count > 1) {
                StartEmptyRow();
                return;
            }
        }

        //
        // overflow, linebreak required at the beginning
        //
        if (accumulator.GetPending() != null && accumulator.GetPendingWidth() + item.GetWidth() > maxWidth) {
            CommitRow(true);
            StartEmptyRow();
        }
    }
    
    
    private bool Fits(LayoutItem2 item) {
        // The comparison is strict: with rowWidth 80, pending 10, an item of 10 and maxWidth 100,
        // the sum equals 100 and the item does not fit.
        return rowWidth + accumulator.GetPendingWidth() + item.GetBounds().Width < maxWidth;
    }

    private static LayoutItem2 FlattenDelimiter(LayoutItem2 item) {
        // Only a delimiter that is not directly inside another delimiter and has children is
        // flattened; any other item is returned unchanged.
        if (item.GetObjectType() != ZenbeMex.Math.MathObjectType.Delimiter || (item.GetParent() != null && item.GetParent().GetObjectType() == ZenbeMex.Math.MathObjectType.Delimiter) || item.GetChildren().Count == 0) {
            return item;
        }

        var flattened = new LayoutItem2(item.GetContext(), item.GetOfficeMath());
        // The item's first and third children stay at the ends. Between them go the children of
        // the first child of the second child, so the item must have at least three children in
        // that shape.
        flattened.AddChild(item.GetChildren()[0]);

        foreach (LayoutItem2 child in item.GetChildren()[1].GetChildren()[0].GetChildren()) {
            flattened.AddChild(child);
        }

        flattened.AddChild(item.GetChildren()[2]);
        flattened.Measure();
        return flattened;
    }
    
    private void PlaceItem(LayoutItem2 item) {
        if (item == null) {
            return;
        }

        // The operator indent is reserved only while pending content exists. It is passed to
        // RestartIfOverflow as extra width.
        float indent = accumulator.GetPending() != null ? operatorIndent : 0f;

        if (IsSeparator(item)) {
            PlaceSeparator(item);
            return;
        }

        if (item.IsSymbol()) {
            if (LayoutAdjuster.IsAligned(item)) {
                PlaceAlignment(item, indent);
                return;
            }
        
            PlaceOperator(item);
            return;
        }
        
        PlaceRegular(item, indent);
    }

    private void PlaceAlignment(LayoutItem2 item, float indent)
    {
        if (item is null)
        {
            return;
        }

        // Start a new line containing this item
        if (accumulator.GetPendingWidth() + firstLineIndent + item.GetWidth() > maxWidth)
        {
            CommitRow();
            if (RestartIfOverflow(indent))
            {
                return;
            }
            StartEmptyRow();
        } else if (accumulator.GetPending() != null)
        {
            // Pending content that fits is flushed before the new alignment item is recorded.
            accumulator.Flush();
        }

        accumulator.SetAlignment(item);
    }

    private void PlaceRegular(LayoutItem2 item, float indent)
    {
        if (item is null)
        {
            return;
        }

        if (accumulator.GetPending() != null && accumulator.GetPendingWidth() + firstLineIndent + item.GetWidth() > maxWidth)
        {
            CommitRow(true);
            if (RestartIfOverflow(indent))
            {
                return;
            }

            StartEmptyRow();
        }

        // Only the item that opens a new pending run checks for a restart. Its result is ignored
        // because nothing follows in this method.
        bool bToFlush = accumulator.GetPending() == null;
        accumulator.Add(item);

        if (bToFlush)
        {
            RestartIfOverflow(indent);
        }
    }
    
    /// <summary>
    /// Lays out the formula again from the start without further restarts.
    /// </summary>
    private void Restart()
    {
        allowRestart = false;
        StartFrame(formula, formula.GetContext());
        // StartFrame has just recomputed firstLineIndent, so zeroing it must come after that call.
        firstLineIndent = 0;
        accumulator.Reset();
        frame.GetFirstRow().SetIndent(0);
        rowWidth = 0;

        // checkRestart is false and allowRestart is now false, so a second overflow no longer
        // restarts and the layout keeps whatever rows result.
        AddChildren(formula, false);
    }
    
    private void PlaceOperator(LayoutItem2 item)
    {
        CloseAlignment();

        BreakBeforeOperator(item);
        accumulator.SetLastItem(item);
    }
    
    private void BreakBeforeOperator(LayoutItem2 item)
    {
        if (!IsOperatorRun(item))
        {
            return;
        }

        if (rowWidth <= firstLineIndent)
        {
            return;
        }

        // The current row is first merged into the previous row if it fits. The new row is then
        // opened before the operator is handed to the accumulator, so an operator never ends a
        // row.
        JoinWithPreviousRow();
        StartEmptyRow();
    }

    private void CloseAlignment()
    {
        // The new row is opened only if the last alignment is not an operator run or a restart has
        // already happened.
        bool tIsLastLinebreak = !IsOperatorRun(accumulator.GetLastAlignment()) || !allowRestart;
        if (accumulator.HasAlignment() && rowWidth + accumulator.GetPendingWidth() >= maxWidth)
        {
            if (tIsLastLinebreak)
            {
                StartEmptyRow();
            }
        }

        CommitRow();
    }

    /// <summary>
    /// Restarts the layout when the row overflows and a restart is still allowed.
    /// Returns true if the layout was restarted.
    /// </summary>
    private bool RestartIfOverflow(float indent)
    {
        // Example: rowWidth 95 plus an indent of 5.5 is 100.5, which exceeds a maxWidth of 100 and
        // restarts the layout if no restart has happened yet.
        if (!allowRestart || rowWidth + indent <= maxWidth)
        {
            return false;
        }

        Restart();

        return true;
    }
    
    private void CommitRow()
    {
        CommitRow(false);
    }

    private void CommitRow(bool bFlush)
    {
        // The width returned by the accumulator is added to rowWidth, which already includes the
        // row's start width set in StartRow.
        rowWidth += accumulator.CommitTo(currentRow, bFlush);
    }
    
    private void PlaceSeparator(LayoutItem2 item)
    {
        CloseAlignment();
        accumulator.SetLastItem(null);

        JoinTrailingSeparator();
        // The text appended here is what JoinTrailingSeparator looks for later, once this row has
        // become the second-to-last row.
        var run = CreateRun(StringTable2.Lookup(-2076897292), item, frame.GetContext());
        currentRow.AddChild(run);
        StartEmptyRow();
    }

    private void JoinTrailingSeparator()
    {
        MathRun trailing = GetTrailingRun(frame);
        if (trailing == null || !trailing.GetText().Contains(StringTable2.Lookup(-2076897292)))
        {
            return;
        }

        // The current row is the frame's last child, so the row two from the end is the one that
        // received the separator's text.
        var previousRow = frame.GetChildren()[frame.GetChildren().Count - 2].GetChildren()[0];
        float width = EstimateWidth(previousRow, frame.GetChildren().Count);
        
        MathRun replacement = CreateRun(StringTable2.Lookup(-2076761678), trailing, frame.GetContext());
        // The trailing text is swapped for the separator text and the current row is moved up, but
        // only when both rows together stay under maxWidth.
        if (width + replacement.GetWidth() < maxWidth)
        {
            previousRow.GetChildren()[previousRow.GetChildren().Count - 1] = replacement;
            MoveRowInto(previousRow, width);
        }
    }
    
    private static MathRun GetTrailingRun(LayoutFrame target)
    {
        int count = target.GetChildren().Count;
        // With fewer than two rows there is no previous row to join.
        if (count < 2)
        {
            return null;
        }

        LayoutItem2 row = target.GetChildren()[count - 2].GetChildren()[0];
        return (row.GetChildren().Count > 0 ? row.GetChildren()[row.GetChildren().Count - 1] : null) as MathRun;
    }

    private static MathRun CreateRun(string text, LayoutItem2 source, MathContext context)
    {
        MathRun run = new MathRun(context, text, source.GetProperties());
        run.Measure();
        return run;
    }
    
    private void JoinWithPreviousRow()
    {
        // With fewer than two frame children there is no previous row to merge into.
        int count = frame.GetChildren().Count;

        if (count < 2)
        {
            return;
        }

        LayoutItem2 previousRow = frame.GetChildren()[count - 2].GetChildren()[0];
        LayoutItem2 first = currentRow.GetChildren()[0];

        float width = EstimateWidth(previousRow, count);
        if (IsOperatorRun(first) && width < maxWidth)
        {
            MoveRowInto(previousRow, width);
        }
    }

    /// <summary>
    /// Assumes currentRow is the frame's last child. Its children move to the given row, the last
    /// child is removed, and width becomes the new rowWidth.
    /// </summary>
    private void MoveRowInto(LayoutItem2 row, float width)
    {
        foreach (LayoutItem2 child in currentRow.GetChildren())
        {
            row.AddChild(child);
        }

        currentRow.GetChildren().Clear();
        frame.GetChildren().RemoveAt(frame.GetChildren().Count - 1);

        rowWidth = width;
        currentRow = row;
    }
    
    /// <summary>
    /// Starts a new row, aligned to the manual break of the given item if it has one.
    /// </summary>
    private void StartRow(LayoutItem2 item)
    {
        LayoutItem2 row = new LayoutItem2(frame.GetContext(), frame.GetOfficeMath());
        
        row.SetIndent(0);

        // A row starts at the first-line indent unless a manual break gives its own offset.
        float startWidth = firstLineIndent;

        if (item != null)
        {
            if (item.GetProperties().GetManualBreak() != null)
            {
                var aligner = new BreakAligner(item);
                float offset = aligner.GetOffset(item);

                item.Measure();
                // Example: with firstLineIndent 10 and a break offset of 30, the item shifts right
                // by 20 and the row starts with rowWidth 30.
                float shift = offset - firstLineIndent;
                startWidth = offset;
                LayoutAdjuster.ShiftBy(item, shift);
            }
        }

        frame.AddChild(row);
        currentRow = row;

        rowWidth = startWidth;
    }
    
    private void StartEmptyRow()
    {
        StartRow(null);
    }

    private float EstimateWidth(LayoutItem2 row, int count)
    {
        // Two frame children mean the previous row is the first one, which has no firstLineIndent
        // added. Example: with three children, an indent of 4, a previous row of 40 and a current
        // row of 30, the estimate is 74.
        var indent = count == 2 ? 0 : firstLineIndent;
        var rowTotal = SumWidths(row.GetChildren()) + indent;
        var currentTotal = SumWidths(currentRow.GetChildren());
        return rowTotal + currentTotal;
    }

    private static float SumWidths(IList<LayoutItem2> items)
    {
        float total = 0;
        foreach (LayoutItem2 item in items)
        {
            total += item.GetWidth();
        }
        return total;
    }
    
    #endregion
    #region static
    private static bool IsOperatorRun(LayoutItem2 item)
    {
        if (item == null)
        {
            return false;
        }
        
        // Items that carry a manual break never count as operator runs, so they are never joined
        // to the previous row as operators.
        if (item.GetProperties().GetManualBreak() != null)
        {
            return false;
        }
        
        return item is MathRun run && SymbolCatalog.IsOperator(run.GetText());
    }
    
    private static bool IsSeparator(LayoutItem2 item)
    {
        return item is MathRun run && run.GetText().Contains(StringTable2.Lookup(-2076761678));
    }
    #endregion
    
    #region constructors and destructors

    private MathLineBreaker(float maxWidth)
    {
        this.maxWidth = maxWidth;
    }
    #endregion

    #region overrides
    private bool NeedsBreaking(LayoutItem2 item)
    {
        // A NaN width means no width limit, so nothing is ever broken.
        if (float.IsNaN(maxWidth))
        {
            return false;
        }
        
        if (HasAlignmentPoints(item) || HasManualBreaks(item))
        {
            return true;
        }

        // A single child cannot be split across rows. Otherwise the measured widths are summed, so
        // widths of 40, 35 and 30 against a maxWidth of 100 give 105 and need breaking.
        if (item.GetChildren().Count <= 1)
        {
            return false;
        }
        float totalWidth = 0f;
        foreach (LayoutItem2 child in item.GetChildren())
        {
            child.Measure();
            totalWidth += child.GetBounds().Width;
        }
        return totalWidth > maxWidth;
    }
    
    /// <summary>
    /// Looks only at direct children, unlike HasManualBreaks, which searches the whole subtree.
    /// </summary>
    private static bool HasAlignmentPoints(LayoutItem2 item)
    {
        foreach (LayoutItem2 child in item.GetChildren())
        {
            if (child is AlignmentPoint)
            {
                return true;
            }
        }
        return false;
    }
    
    private static bool HasManualBreaks(LayoutItem2 item)
    {
        foreach (LayoutItem2 child in item.GetChildren())
        {
            if (child.GetProperties().GetManualBreak() != null || HasManualBreaks(child))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region fields

    private readonly float maxWidth;               // Available width.
    private          LayoutItem2 currentRow;
    private          LayoutItem2 formula;
    /// <summary>
    /// Width used in the current row, counted from the row's start width. It is reset by StartRow,
    /// MoveRowInto and Restart.
    /// </summary>
    private          float rowWidth;
    private          LayoutFrame frame;
    private          float firstLineIndent;        // First line indentation value
    /// <summary>
    /// Space width of the formula's first child times 1.1. It is reserved in front of operators and
    /// subtracted from the first-line indent.
    /// </summary>
    private          float operatorIndent;
    private readonly LineAccumulator accumulator = new LineAccumulator();
    /// <summary>
    /// Set to false by Restart, so each breaker restarts at most once.
    /// </summary>
    private          bool  allowRestart = true;
    #endregion
}
