/// <summary>
/// Lays out document nodes into a grid of rows and columns during an export. A traversal calls the
/// Begin/End methods for paragraphs, tables, rows, cells, shapes and math as it walks the nodes,
/// and text goes through a TextRunEmitter that calls back into ApplyFont, which gathers font-keyed
/// runs into currentRow. StartLayout must run first: it builds the column metrics and resets the
/// row and column cursors. Each finished paragraph or cell is arranged by one reused CellLayout2
/// and becomes LineBox entries, or is handed to the session when it sits inside a shape, while
/// FloatingShapeLayout tracks floating items by row and column. CompleteRow returns the gathered
/// boxes after appending each row's height and fixed height to the lists of the last page in the
/// export context.
/// </summary>
internal sealed class ElementWriter2 : IFontApplier {
    private readonly ZenbeMex.Document document;
    private readonly ZenbeMex.Saving.XlsxDateTimeParsingMode dateTimeParsingMode;
    private readonly TextRunEmitter textEmitter;
    private readonly LayoutSession session;
    private readonly TextMeasurer textMeasurer;
    private readonly LineLayout lineLayout;
    private readonly ExportContext exportContext;
    /// <summary>
    /// Built once by CreateCultureList from the parsing mode and passed into every CellLayout2 this
    /// class creates.
    /// </summary>
    private CultureCandidateList cultures;
    /// <summary>
    /// Column edges, widths and row start columns; set by StartLayout, and read by nearly every
    /// other method, so those calls need StartLayout to have run.
    /// </summary>
    private LayoutContext9 metrics;
    /// <summary>
    /// A single instance reused across paragraphs and cells; CommitShapeCell clears it after
    /// handing it to the session, so the next PrepareCellLayout creates a new one.
    /// </summary>
    private CellLayout2 cellLayout;
    private FloatingShapeLayout floatingLayout;
    /// <summary>
    /// Grid row cursor: -1 after StartLayout, so the first increment in BeginParagraph or BeginRow
    /// yields row 0.
    /// </summary>
    private int rowIndex;
    private int columnIndex;
    /// <summary>
    /// Number of columns the current paragraph or cell covers, starting at columnIndex.
    /// </summary>
    private int columnSpan;
    /// <summary>
    /// Math object whose font scale GetMathScale applies; set by ProcessMath and moved to the
    /// enclosing OfficeMath by EndMath.
    /// </summary>
    private ZenbeMex.Math.OfficeMath currentMath;
    /// <summary>
    /// Runs collected for the current paragraph or cell; ApplyFont creates it lazily, and it is
    /// cleared when a cell ends or a paragraph has been arranged.
    /// </summary>
    private IBuildContext currentRow;
    /// <summary>
    /// Only the outermost table is tracked, because BeginTable ignores tables that start while this
    /// is set.
    /// </summary>
    private ZenbeMex.Tables.Table currentTable;
    private int tableRowIndex;
    private ZenbeMex.Drawing.Shape currentShape;
    /// <summary>
    /// Largest picture-bullet indent seen for the current paragraph or cell; reset at each
    /// top-level paragraph and at every cell start.
    /// </summary>
    private double labelIndent;
    /// <summary>
    /// Boxes gathered since the last CompleteRow, which returns this list and replaces it with a
    /// new one.
    /// </summary>
    private System.Collections.Generic.List<LineBox> lineBoxes = new System.Collections.Generic.List<LineBox>();
    /// <summary>
    /// For each column of the current table, the LineBox or IParagraphFormat registered last as
    /// covering it; AddMergedCell reads it to continue a vertical merge.
    /// </summary>
    private readonly System.Collections.Generic.List<object> columnOwners = new System.Collections.Generic.List<object>();
    internal ElementWriter2(ZenbeMex.Document document, ZenbeMex.Saving.XlsxDateTimeParsingMode dateTimeParsingMode, LineLayout lineLayout, TextMeasurer textMeasurer, ExportContext exportContext) {
        this.document = document;
        this.dateTimeParsingMode = dateTimeParsingMode;
        this.lineLayout = lineLayout;
        this.textMeasurer = textMeasurer;
        this.exportContext = exportContext;
        // The adapter routes emitted text back into this object's IFontApplier.ApplyFont, which is
        // where runs are collected.
        textEmitter = new TextRunEmitter(new CallbackAdapter(this), document.CompatibilityOptions, CompatibilityLevel.Standard);
        DocumentModel2 model = new DocumentModel2(document, this.lineLayout, this.textMeasurer);
        session = new LayoutSession(model);
        // The session's default line height is measured with true as the second argument, whereas
        // GetDefaultLineHeight passes false, so the two values can differ.
        session.SetDefaultLineHeight(textMeasurer.MeasureRun(GetFontEntries().GetDefaultFont().GetFontKey(), true));
        cultures = this.CreateCultureList();
        floatingLayout = new FloatingShapeLayout();
    }
    /// <summary>
    /// Resets both cursors, builds the column metrics from the nodes, shares them with the floating
    /// layout and the session, and loads the page's marks as floating items.
    /// </summary>
    internal LayoutContext9 StartLayout(System.Collections.Generic.List<ZenbeMex.Node> nodes, PageData page) {
        rowIndex = -1;
        columnIndex = -1;
        ParagraphMetrics3 builder = new ParagraphMetrics3(session.GetModel());
        metrics = builder.Build(nodes);
        floatingLayout.SetMetrics(metrics);
        session.SetMetrics(metrics);
        floatingLayout.SetItems(page.GetMarks());
        return metrics;
    }
    /// <summary>
    /// Returns true to go on into the paragraph, and false only when the session has absorbed the
    /// paragraph into a shape.
    /// </summary>
    internal bool BeginParagraph(ZenbeMex.Paragraph paragraph) {
        // Paragraphs already carrying a weight return at once without advancing the row or
        // recomputing the columns.
        if (GetParagraphWeights().GetParagraphs().Contains(paragraph)) {
            return true;
        }
        ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)paragraph.GetAncestor(ZenbeMex.NodeType.Shape);
        // Inside a table the row and columns come from BeginRow and EndCell instead; paragraphs
        // inside a shape stay on the current row.
        if (!IsInTable()) {
            if (shape == null) {
                rowIndex++;
            }
            UpdateColumns(paragraph);
            labelIndent = 0d;
        }
        // List items always take this branch, so a list paragraph never reaches TryAddToShape.
        if (paragraph.IsListItem) {
            AddListLabel(paragraph);
        } else if (shape != null && paragraph.GetParentCell() != null && !ShapeWrapChecker.IsPageRelative(shape) && session.TryAddToShape(paragraph)) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Decides whether the paragraph ends a layout unit or only appends a paragraph mark so the
    /// following text lands in the same runs.
    /// </summary>
    internal void EndParagraph(ZenbeMex.Paragraph paragraph, bool isLast) {
        if (currentTable != null) {
            ZenbeMex.Tables.Cell cell = paragraph.GetParentCell();
            // Any paragraph other than the last one of a cell that belongs directly to the tracked
            // table gets a mark, including every paragraph of a nested table; the cell itself is
            // laid out in EndCell.
            if (cell == null || cell.GetParentTable() != currentTable || cell.LastParagraph != paragraph) {
                this.AppendParagraphMark(paragraph.ParagraphBreakFont);
                return;
            }
        } else {
            ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)paragraph.GetAncestor(ZenbeMex.NodeType.Shape);
            // Only the last paragraph of a shape goes on to be laid out; earlier ones just add a
            // mark.
            if (shape != null && paragraph != shape.LastParagraph) {
                this.AppendParagraphMark(paragraph.ParagraphBreakFont);
                return;
            }
            // Paragraphs without a weight are laid out now; weighted ones get a mark, and only
            // when text has already been collected.
            if (!GetParagraphWeights().GetParagraphs().Contains(paragraph)) {
                AddParagraph(paragraph, isLast);
                return;
            }
            if (currentRow != null && currentRow.GetFirstRun() != null) {
                this.AppendParagraphMark(paragraph.ParagraphBreakFont);
            }
        }
    }
    /// <summary>
    /// While a table is open, nested tables are ignored, so their rows and cells fail the
    /// parent-table checks in BeginRow, BeginCell and EndCell and their text stays in the enclosing
    /// cell.
    /// </summary>
    internal void BeginTable(ZenbeMex.Tables.Table table) {
        if (currentTable != null) {
            return;
        }
        currentTable = table;
        tableRowIndex = -1;
        columnOwners.Clear();
    }
    internal void EndTable(ZenbeMex.Tables.Table table) {
        if (currentTable == table) {
            currentTable = null;
        }
    }
    internal void BeginRow(ZenbeMex.Tables.Row row) {
        // Rows of nested tables are skipped so the cursors follow the outer table only.
        if (row.ParentTable != currentTable) {
            return;
        }
        tableRowIndex++;
        // Rows of a table inside a shape keep the current grid row, but tableRowIndex still
        // advances.
        if (row.GetAncestor(ZenbeMex.NodeType.Shape) == null) {
            rowIndex++;
        }
        columnIndex = metrics.GetRowStartColumn(row);
    }
    internal void BeginCell(ZenbeMex.Tables.Cell cell) {
        // Reset for every cell, nested ones included; the span is taken only for cells of the
        // tracked table.
        labelIndent = 0d;
        if (cell.GetParentTable() == currentTable) {
            columnSpan = metrics.GetCellSpan(cell);
        }
    }
    internal void EndCell(ZenbeMex.Tables.Cell cell) {
        if (cell.GetParentTable() != currentTable) {
            return;
        }
        // A cell that continues a vertical merge extends the box above it instead of being laid
        // out on its own.
        if (cell.GetFormatData().GetMergeState() != ZenbeMex.Tables.CellMerge.Previous) {
            AddCell(cell);
        } else {
            AddMergedCell(cell);
        }
        // Moves the cursor past this cell, for example from column 2 with span 3 to column 5, and
        // drops the runs so the next cell starts empty.
        columnIndex += columnSpan;
        currentRow = null;
    }
    /// <summary>
    /// Returns false, and records no shape, when a table is open or the session cannot lay the
    /// shape out.
    /// </summary>
    internal bool BeginShape(ZenbeMex.Drawing.Shape shape) {
        if (IsInTable() || !session.CanLayoutShape(shape)) {
            return false;
        }
        currentShape = shape;
        return true;
    }
    internal void EndShape(ZenbeMex.Drawing.Shape shape) {
        if (shape == currentShape) {
            // Paragraphs inside the shape set the columns from the shape's edges; this restores
            // them from the paragraph that holds the shape.
            UpdateColumns(shape.ParentParagraph);
        }
    }
    internal bool BeginMath(ZenbeMex.Math.OfficeMath math) {
        // A text box item is created only when no floating item sits at the current row and
        // column; inside a table it is anchored to the outermost cell instead of the paragraph.
        ShapeLayout2 item = FindCurrentItem();
        if (item == null) {
            ZenbeMex.Drawing.Shape textBox = new ZenbeMex.Drawing.Shape(document, ZenbeMex.Drawing.ShapeType.TextBox);
            ZenbeMex.CompositeNode container = math.ParentParagraph;
            if (IsInTable()) {
                container = GetOutermostCell((ZenbeMex.Paragraph)container);
            }
            item = this.AddShapeItem(textBox, container);
            // For example, a current width of 200 and spacing of 10 give 186 − 10 − 0.75 = 175.25;
            // the result is never below 12.
            double width = 0.93 * GetCurrentWidth() - item.GetSpacing() - 0.75;
            textBox.Width = System.Math.Max(width, 0.75);
            if (textBox.Width < 12d) {
                textBox.Width = 12d;
            }
        }
        // The return value is ProcessMath's.
        return ProcessMath(math);
    }
    internal void EndMath(ZenbeMex.Math.OfficeMath math) {
        // Scaling reverts to the nearest enclosing math object, or to none at the top level.
        currentMath = (ZenbeMex.Math.OfficeMath)math.GetAncestor(ZenbeMex.NodeType.OfficeMath);
    }
    internal void AddShape(ZenbeMex.Drawing.ShapeBase shape) {
        // With no container the item gets no indent.
        this.AddShapeItem(shape, null);
    }
    internal void AppendText(string text, ZenbeMex.Font font) {
        textEmitter.AppendText(text, font);
    }
    internal void ShiftFloatingItems(LineBox box, double offset) {
        // Moves the items of the row above the box, box.GetRow() - 1, within the box's columns.
        floatingLayout.MoveItemsToNextLine(box.GetRow() - 1, box.GetColumn(), box.GetSpan(), offset);
    }
    /// <summary>
    /// When flush is set, pending session paragraphs after the current row are pulled in first and
    /// rowIndex is taken from the last one's GetIndentLeft. Returns null when nothing was gathered;
    /// otherwise the caller receives the list and a new one is started.
    /// </summary>
    internal System.Collections.Generic.List<LineBox> CompleteRow(bool flush, ZenbeMex.Tables.Row row) {
        if (flush) {
            System.Collections.Generic.List<IParagraphFormat> formats = session.CollectParagraphs(null, null, rowIndex + 1);
            if (formats != null) {
                foreach (IParagraphFormat format in formats) {
                    lineBoxes.Add(format.GetAlignment());
                }
                if (formats.Count > 0) {
                    rowIndex = formats[formats.Count - 1].GetIndentLeft();
                }
            }
        }
        if (lineBoxes.Count == 0) {
            return null;
        }
        // Heights must be recorded before the floating items are shifted, because the shift reads
        // the fixed-height entry of each row.
        ComputeRowHeights(row);
        this.ShiftFloatingItemsForLines();
        System.Collections.Generic.List<LineBox> result = lineBoxes;
        lineBoxes = new System.Collections.Generic.List<LineBox>();
        return result;
    }
    /// <summary>
    /// Boxes are grouped by consecutive runs with the same row number; each new group moves to the
    /// next table row after the first and passes that row's height rule and height in points. With
    /// no row, or past the last one, the rule is Auto and the height 0.
    /// </summary>
    private void ComputeRowHeights(ZenbeMex.Tables.Row row) {
        System.Collections.Generic.IList<LineBox> boxes = lineBoxes;
        if (boxes.Count == 0) {
            return;
        }
        int lastRow = -1;
        ZenbeMex.Tables.Row current = row;
        for (int i = 0; i < boxes.Count; i++) {
            LineBox box = boxes[i];
            if (box.GetRow() != lastRow) {
                if (lastRow >= 0 && current != null) {
                    current = current.NextRow;
                }
                lastRow = box.GetRow();
                ZenbeMex.HeightRule rule = current != null ? current.GetRowFormatData().GetHeightRule() : ZenbeMex.HeightRule.Auto;
                double height = current != null ? UnitConverter.ToPoints(current.GetRowFormatData().GetHeight()) : 0d;
                this.ComputeRowHeight(i, rule, height);
            }
        }
    }
    /// <summary>
    /// Appends one entry to the row-height list and one to the fixed-height list for the row of the
    /// box at start, using only boxes at level 1 or below.
    /// </summary>
    private void ComputeRowHeight(int start, ZenbeMex.HeightRule rule, double rowHeight) {
        double height;
        LineBox box;
        double boxHeight, minHeight, defaultHeight;
        int i, j;
        bool useMinHeight;
        int row = lineBoxes[start].GetRow();
        height = double.MinValue;
        minHeight = double.MinValue;
        defaultHeight = GetDefaultLineHeight();
        for (i = start; i < lineBoxes.Count; i++) {
            box = lineBoxes[i];
            if (box.GetRow() != row) {
                break;
            }
            if (box.GetLevel() <= 1) {
                boxHeight = box.GetHeight();
                // A box ending a vertical merge counts only what its content needs beyond the rows
                // it already spans, taken from the end of the height list, which does not yet hold
                // this row. For example, content 50 over rows 3 to 5 with earlier heights 15 and
                // 20 leaves 50 − 20 − 15 = 15, floored at the default height.
                if (box.IsRowSpanEnd()) {
                    boxHeight = box.GetContentHeight();
                    for (j = 0; j < box.GetRow() - box.GetStartRow(); j++) {
                        boxHeight -= GetRowHeights()[GetRowHeights().Count - 1 - j];
                        if (boxHeight <= defaultHeight) {
                            boxHeight = defaultHeight;
                            break;
                        }
                    }
                } else if (double.IsNaN(boxHeight) && box.GetContentHeight() > minHeight) {
                    minHeight = box.GetContentHeight();
                }
                if (boxHeight > height) {
                    height = boxHeight;
                }
            }
        }
        // If the minimum is within the tolerance of the tallest box, or above it, the minimum is
        // used and the row is not recorded as fixed.
        useMinHeight = MathUtil.AreClose(minHeight, height, 1.4173228346456692) || height < minHeight;
        if (useMinHeight) {
            height = System.Math.Max(height, minHeight);
        }
        // A non-Auto rule whose height is above the computed one by more than 0.05 wins and is
        // recorded as fixed.
        if (rule != ZenbeMex.HeightRule.Auto && height < rowHeight && !MathUtil.AreClose(height, rowHeight, 0.05)) {
            useMinHeight = false;
            height = rowHeight;
        }
        // Pads the lists with default entries so that the entry appended next sits at the index
        // equal to the row number.
        while (GetRowHeights().Count < row) {
            GetRowHeights().Add(defaultHeight);
            GetFixedRowHeights().Add(double.NaN);
        }
        // Still at double.MinValue means no box qualified, so the row gets the default height.
        if (MathUtil.AreClose(height, double.MinValue, 0.05)) {
            GetRowHeights().Add(defaultHeight);
            GetFixedRowHeights().Add(double.NaN);
            return;
        }
        GetRowHeights().Add(height);
        // Heights taken from a minimum, or equal to the default height, are recorded as not fixed
        // (NaN).
        if (useMinHeight || MathUtil.AreClose(height, defaultHeight, 0.05)) {
            GetFixedRowHeights().Add(double.NaN);
            return;
        }
        GetFixedRowHeights().Add(height);
    }
    private void ShiftFloatingItemsForLines() {
        foreach (LineBox box in lineBoxes) {
            if (box.IsRowSpanEnd()) {
                // The offset is the value in the fixed-height list at the box's row, which may be
                // NaN.
                double offset = GetCurrentPage().GetHeights()[box.GetRow()];
                this.ShiftFloatingItems(box, offset);
            }
        }
    }
    private void AddMergedCell(ZenbeMex.Tables.Cell cell) {
        // The owner is whatever covered this column in an earlier row of the table: a CellLayout2
        // for cells in shapes, a LineBox otherwise.
        object owner = this.GetColumnOwner(columnIndex);
        ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)cell.GetAncestor(ZenbeMex.NodeType.Shape);
        IParagraphFormat format;
        if (shape != null) {
            format = new RowSpanTracker((CellLayout2)owner, columnIndex, columnSpan, tableRowIndex);
            session.AddShapeCell(shape, format);
            return;
        }
        // Registering the new box lets a further merged cell below chain onto it.
        LineBox box = RowSpanTracker.CreateMergedBox((LineBox)owner, rowIndex, columnIndex, columnSpan);
        this.RegisterBoxColumns(box);
        lineBoxes.Add(box);
    }
    private void AddCell(ZenbeMex.Tables.Cell cell) {
        ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)cell.GetAncestor(ZenbeMex.NodeType.Shape);
        CellLayout2 layout = PrepareCellLayout();
        // Vertical offsets combine the cell padding with the spacing of its first and last
        // paragraphs.
        layout.SetTopOffset(cell.CellFormat.TopPadding + DocumentModel2.GetSpaceBefore(cell.FirstParagraph));
        layout.SetBottomOffset(cell.CellFormat.BottomPadding + DocumentModel2.GetSpaceAfter(cell.LastParagraph));
        layout.SetCurrentRow(currentRow);
        // Collapsed when the last floating item sits at this row and column.
        layout.SetCollapsed(floatingLayout.IsLastItemAt(rowIndex, columnIndex));
        layout.SetFrameInfo(FindCurrentItem());
        layout.SetCell(cell);
        // These setters carry the grid position: row, table row, start column and span, with the
        // cell indent plus label indent as available width.
        layout.SetAlignment(rowIndex);
        layout.ColumnSpan(1);
        layout.CellOrdinal(tableRowIndex);
        layout.SetIndentLeft(columnIndex);
        layout.SetSpaceBefore(columnSpan);
        layout.SetAvailableWidth(ListLabelHelper2.CellIndent(cell) + labelIndent);
        layout.SetFloating(shape != null && !ShapeWrapChecker.IsPageRelative(shape));
        this.ArrangeCell(layout);
        // In a shape, the layout goes to the session and the layout itself owns its columns;
        // otherwise its box is added and owns them.
        if (shape != null) {
            CommitShapeCell(shape);
            this.RegisterFormatColumns(layout);
            return;
        }
        LineBox box = layout.GetAlignment();
        lineBoxes.Add(box);
        this.RegisterBoxColumns(box);
    }
    private void AppendParagraphMark(ZenbeMex.Font font) {
        // MeasureLabelOffset checks run text against this same looked-up string.
        this.AppendText(StringTable2.Lookup(-2076937034), font);
    }
    /// <summary>
    /// Emits the label string in the label's font, then any extra text from ListLabelHelper2 in the
    /// font of the paragraph's first inline, or its break font if it has none. Picture bullets go
    /// to AddPictureBullet.
    /// </summary>
    private void AddListLabel(ZenbeMex.Paragraph paragraph) {
        if (paragraph.GetListLevel().IsPictureBullet()) {
            AddPictureBullet(paragraph);
            return;
        }
        ZenbeMex.Lists.ListLabel label = paragraph.ListLabel;
        if (!label.HasLabel()) {
            return;
        }
        textEmitter.AppendText(label.LabelString, label.Font);
        string text = ListLabelHelper2.LabelText(label);
        if (!StringHelper.IsValid(text)) {
            return;
        }
        ZenbeMex.Node node = paragraph.GetFirstDescendant();
        for (; node != null && !(node is ZenbeMex.Inline); node = node.GetNextNode()) {
        }
        ZenbeMex.Font font = node != null ? ((ZenbeMex.Inline)node).Font : paragraph.ParagraphBreakFont;
        textEmitter.AppendText(text, font);
    }
    /// <summary>
    /// Adds a floating item for the bullet and keeps the widest bullet indent in labelIndent.
    /// </summary>
    private void AddPictureBullet(ZenbeMex.Paragraph paragraph) {
        if (!paragraph.GetListLevel().IsPictureBullet()) {
            return;
        }
        ShapeLayout2 item = AddLabelItem(paragraph);
        double indent = ComputeLabelIndent(paragraph, item, paragraph.ListLabel.Font);
        if (labelIndent < indent) {
            labelIndent = indent;
        }
    }
    private ShapeLayout2 AddLabelItem(ZenbeMex.Paragraph paragraph) {
        ShapeLayout2 item;
        double offset;
        ZenbeMex.Tables.Cell cell = GetOutermostCell(paragraph);
        ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)paragraph.GetAncestor(ZenbeMex.NodeType.Shape);
        item = FindCurrentItem();
        double cellIndent = cell != null ? ListLabelHelper2.CellIndent(cell) : 0d;
        offset = 0d;
        // An offset is measured only when a floating item is already at the position or the
        // paragraph is inside a shape; with an item it is scaled by 1.2, so 10 becomes 12.
        if (item != null || shape != null) {
            offset = this.MeasureLabelOffset(paragraph, item != null ? item.GetSpacing() : 0d);
            if (item != null) {
                offset *= 1.2;
            }
        }
        return floatingLayout.AddParagraphLabelItem(paragraph, rowIndex, columnIndex, cellIndent, offset);
    }
    /// <summary>
    /// Returns zero before any text is collected. Otherwise it returns the height the collected
    /// runs need in the current width less the spacing, minus one line of the last run's font when
    /// that run ends with a paragraph mark.
    /// </summary>
    private double MeasureLabelOffset(ZenbeMex.Paragraph paragraph, double spacing) {
        if (currentRow == null || currentRow.GetFirstRun() == null) {
            return 0d;
        }
        FontKey key = GetParagraphFontKey(paragraph);
        double width = GetCurrentWidth() - spacing;
        double height = lineLayout.ResolveSpacing(currentRow, width, true, double.NaN, key);
        if (currentRow.GetLastRun().GetText().EndsWith(StringTable2.Lookup(-2076937034), System.StringComparison.InvariantCulture)) {
            height -= textMeasurer.MeasureRun(currentRow.GetLastRun().GetFontKey(), true);
        }
        return height;
    }
    private static double ComputeLabelIndent(ZenbeMex.Paragraph paragraph, ShapeLayout2 item, ZenbeMex.Font font) {
        ZenbeMex.Tables.Cell cell = GetOutermostCell(paragraph);
        // Inside a table the alignment comes from the outermost cell's first paragraph.
        ZenbeMex.ParagraphAlignment alignment = cell != null ? cell.FirstParagraph.ParagraphFormat.Alignment : paragraph.ParagraphFormat.Alignment;
        switch (alignment) {
        case ZenbeMex.ParagraphAlignment.Left:
        case ZenbeMex.ParagraphAlignment.Distributed:
            System.Drawing.SizeF size = item.GetShape().SizeInPoints;
            // For example, width 10 at scale 1.5 gives 15.75, and a trailing character at font
            // size 12 adds 2.76, giving 18.51; other alignments give 0.
            double indent = size.Width * item.GetScale() + 0.75;
            if (paragraph.ListLabel.GetTrailingCharacter() != ZenbeMex.Lists.ListTrailingCharacter.Nothing) {
                indent += 0.23 * font.Size;
            }
            return indent;
        }
        return 0d;
    }
    private void AddParagraph(ZenbeMex.Paragraph paragraph, bool isLast) {
        CellLayout2 layout = PrepareCellLayout();
        ZenbeMex.Drawing.Shape shape;
        System.Collections.Generic.List<IParagraphFormat> formats;
        LineBox box;
        bool needsBox;
        double weight;
        // A paragraph with a weight is floating and splits the weight evenly between top and
        // bottom offsets.
        layout.SetFloating(GetParagraphWeights().GetWeights().TryGetValue(paragraph, out weight));
        if (layout.IsFloating()) {
            layout.SetTopOffset(weight / 2d);
            layout.SetBottomOffset(weight / 2d);
        } else {
            layout.SetTopOffset(DocumentModel2.GetSpaceBefore(paragraph));
            layout.SetBottomOffset(DocumentModel2.GetSpaceAfter(paragraph));
        }
        layout.SetCurrentRow(currentRow);
        layout.SetCollapsed(floatingLayout.IsLastItemAt(rowIndex, columnIndex));
        layout.SetFrameInfo(FindCurrentItem());
        layout.SetParagraph(paragraph);
        layout.SetAlignment(rowIndex);
        layout.ColumnSpan(1);
        layout.SetIndentLeft(columnIndex);
        layout.SetSpaceBefore(columnSpan);
        layout.SetAvailableWidth(labelIndent);
        // A box is needed only for non-plain content that is not last, is collapsed, or has row
        // data.
        needsBox = !layout.IsPlain() && (!isLast || layout.IsCollapsed() || layout.HasRowData());
        shape = (ZenbeMex.Drawing.Shape)paragraph.GetAncestor(ZenbeMex.NodeType.Shape);
        // Paragraphs outside shapes are offered to the session, with the layout passed only when a
        // box is needed.
        formats = shape == null ? session.CollectParagraphs(paragraph, needsBox ? layout : null, rowIndex) : null;
        // Returning here leaves currentRow in place, so its runs carry into the next layout.
        if (!needsBox && formats == null) {
            return;
        }
        this.ArrangeCell(layout);
        currentRow = null;
        if (shape != null) {
            // A shape paragraph is committed only when it has row data or needs extra space.
            if (layout.HasRowData() || layout.RequiresExtraSpace()) {
                CommitShapeCell(shape);
            }
            return;
        }
        if (formats != null) {
            foreach (IParagraphFormat format in formats) {
                box = format.GetAlignment();
                lineBoxes.Add(box);
                // Session paragraphs can lie on later rows, so the cursor moves to the highest row
                // returned.
                if (box.GetRow() > rowIndex) {
                    rowIndex = box.GetRow();
                }
            }
        } else {
            lineBoxes.Add(layout.GetAlignment());
        }
    }
    private void CommitShapeCell(ZenbeMex.Drawing.Shape shape) {
        // The session keeps this instance, so the field is cleared to stop PrepareCellLayout from
        // resetting it.
        cellLayout.SetAlignment(-1);
        session.AddShapeCell(shape, cellLayout);
        cellLayout = null;
    }
    /// <summary>
    /// Creates the shared layout on first use and resets it afterwards; the metrics are set again
    /// each time.
    /// </summary>
    private CellLayout2 PrepareCellLayout() {
        if (cellLayout == null) {
            cellLayout = new CellLayout2(document, cultures, textMeasurer, lineLayout, GetFontEntries(), GetBuildContexts());
        } else {
            cellLayout.Reset();
        }
        cellLayout.SetMetrics(metrics);
        return cellLayout;
    }
    private void ArrangeCell(CellLayout2 layout) {
        // Plain paragraphs are bounded by the last row edge of the page; cells pass -1.
        double bottom = layout.GetCell() == null ? GetCurrentPage().GetInfo().GetRowEdges()[GetCurrentPage().GetInfo().GetRowEdges().Length - 1] : -1d;
        layout.SetPadding(floatingLayout.ArrangeRowHeight(rowIndex, columnIndex, columnSpan, 0d, bottom));
        // When collapsed with a non-zero padding, the floating items of the row are pushed down by
        // the layout's height.
        if (layout.IsCollapsed() && !MathUtil.IsZero(layout.Padding())) {
            floatingLayout.ShiftRowItems(rowIndex, columnIndex, columnSpan, layout.ComputeHeight());
        }
        if (layout.FrameInfo() != null) {
            layout.FrameInfo().SetAvailableHeight(layout.TotalHeight());
        }
    }
    private ShapeLayout2 AddShapeItem(ZenbeMex.Drawing.ShapeBase shape, ZenbeMex.CompositeNode container) {
        // Indent is the label indent, plus the cell indent for a cell container, or zero with no
        // container.
        double indent = 0d;
        if (container != null) {
            double cellIndent = container.NodeType == ZenbeMex.NodeType.Cell ? ListLabelHelper2.CellIndent((ZenbeMex.Tables.Cell)container) : 0d;
            indent = labelIndent + cellIndent;
        }
        return floatingLayout.AddShapeItem(shape, container, rowIndex, columnIndex, columnSpan, indent);
    }
    /// <summary>
    /// Sets columnIndex and columnSpan from the paragraph's indents, or from the shape's edges when
    /// it is inside a shape; for example, start column 1 and end column 4 give span 3.
    /// </summary>
    private void UpdateColumns(ZenbeMex.Paragraph paragraph) {
        ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)paragraph.GetAncestor(ZenbeMex.NodeType.Shape);
        double left = shape == null ? ParagraphMetrics3.GetLeftIndent(paragraph) : ShapeWrapChecker.GetLeftEdge(shape);
        columnIndex = metrics.GetColumnAt(left);
        double right = shape == null ? GetCurrentPage().GetPageSetup().GetPageWidth() - ParagraphMetrics3.GetRightIndent(paragraph) : ShapeWrapChecker.GetRightEdge(shape);
        int endColumn = metrics.GetColumnEndAt(right);
        columnSpan = endColumn - columnIndex;
    }
    /// <summary>
    /// Returns true, without setting currentMath, for limits and for the shorter half of a bar or
    /// no-bar fraction or of a subscript and superscript pair. On equal lengths the numerator or
    /// subscript is chosen, so with text lengths 2 and 2 the numerator returns true and the
    /// denominator false.
    /// </summary>
    private bool ProcessMath(ZenbeMex.Math.OfficeMath math) {
        ZenbeMex.Math.OfficeMath next, previous;
        ZenbeMex.Math.MathObjectType type;
        string text = string.Empty;
        MathNode parentNode;
        ZenbeMex.Math.OfficeMath superscript, subscript;
        ZenbeMex.CompositeNode parent = math.ParentNode;
        parentNode = parent.NodeType == ZenbeMex.NodeType.OfficeMath ? ((ZenbeMex.Math.OfficeMath)parent).GetMathNode() : null;
        ZenbeMex.Math.MathObjectType? parentType = null;
        if (parentNode != null) {
            parentType = parentNode.GetObjectType();
        }
        next = math.GetNextSiblingNode() as ZenbeMex.Math.OfficeMath;
        previous = math.GetPreviousSiblingNode() as ZenbeMex.Math.OfficeMath;
        type = math.MathObjectType;
        switch (type) {
        // Delimiters and n-ary operators contribute their characters as text; other objects add
        // none.
        case ZenbeMex.Math.MathObjectType.Delimiter:
            DelimiterInfo delimiter = (DelimiterInfo)math.GetMathNode();
            text = string.Concat(delimiter.GetBeginChar().ToString(), delimiter.GetEndChar().ToString());
            break;
        case ZenbeMex.Math.MathObjectType.Denominator:
            if (parentType == ZenbeMex.Math.MathObjectType.Fraction && previous != null && previous.MathObjectType == ZenbeMex.Math.MathObjectType.Numerator) {
                FractionMatcher denominatorFraction = (FractionMatcher)parentNode;
                if (denominatorFraction.GetFraction() == BarStyle.Bar || denominatorFraction.GetFraction() == BarStyle.NoBar) {
                    if (math.GetText().Length < previous.GetText().Length) {
                        return true;
                    }
                }
            }
            break;
        case ZenbeMex.Math.MathObjectType.Numerator:
            if (parentType == ZenbeMex.Math.MathObjectType.Fraction && next != null && next.MathObjectType == ZenbeMex.Math.MathObjectType.Denominator) {
                FractionMatcher numeratorFraction = (FractionMatcher)parentNode;
                if (numeratorFraction.GetFraction() == BarStyle.Bar || numeratorFraction.GetFraction() == BarStyle.NoBar) {
                    if (math.GetText().Length <= next.GetText().Length) {
                        return true;
                    }
                }
            }
            break;
        case ZenbeMex.Math.MathObjectType.Limit:
            return true;
        case ZenbeMex.Math.MathObjectType.NAry:
            text = ((MathScriptNode)math.GetMathNode()).GetChar().ToString();
            break;
        case ZenbeMex.Math.MathObjectType.Subscript:
            superscript = null;
            if (next != null && next.MathObjectType == ZenbeMex.Math.MathObjectType.Superscript) {
                superscript = next;
            } else if (previous != null && previous.MathObjectType == ZenbeMex.Math.MathObjectType.Superscript) {
                superscript = previous;
            }
            if (superscript != null && math.GetText().Length <= superscript.GetText().Length) {
                return true;
            }
            break;
        case ZenbeMex.Math.MathObjectType.Superscript:
            subscript = null;
            if (next != null && next.MathObjectType == ZenbeMex.Math.MathObjectType.Subscript) {
                subscript = next;
            } else if (previous != null && previous.MathObjectType == ZenbeMex.Math.MathObjectType.Subscript) {
                subscript = previous;
            }
            if (subscript != null && math.GetText().Length < subscript.GetText().Length) {
                return true;
            }
            break;
        }
        currentMath = math;
        if (text.Length == 0) {
            return false;
        }
        {
            // Emitted in the math node's ASCII font and returns false.
            ZenbeMex.Font font = new ZenbeMex.Font(((IParagraphSource)math).GetFontAttributes(FontSlot.Ascii), math.Document);
            textEmitter.AppendText(text, font);
            return false;
        }
    }
    /// <summary>
    /// Factor applied to font sizes in ApplyFont: 2 for an n-ary two math levels inside a display
    /// equation, 0.5 for degrees, 0.7 for scripts and limits, else 1.
    /// </summary>
    private double GetMathScale() {
        if (currentMath == null) {
            return 1d;
        }
        ZenbeMex.Math.MathObjectType type = currentMath.MathObjectType;
        switch (type) {
        case ZenbeMex.Math.MathObjectType.NAry:
            ZenbeMex.CompositeNode parent = currentMath.ParentNode;
            ZenbeMex.CompositeNode grandParent = parent.ParentNode;
            return parent.NodeType == ZenbeMex.NodeType.OfficeMath && grandParent.NodeType == ZenbeMex.NodeType.OfficeMath && ((ZenbeMex.Math.OfficeMath)grandParent).DisplayType == ZenbeMex.Math.OfficeMathDisplayType.Display ? 2 : 1;
        case ZenbeMex.Math.MathObjectType.Degree:
            return 0.5;
        case ZenbeMex.Math.MathObjectType.Limit:
        case ZenbeMex.Math.MathObjectType.SubscriptPart:
        case ZenbeMex.Math.MathObjectType.SuperscriptPart:
        case ZenbeMex.Math.MathObjectType.PreSubSuperscript:
        case ZenbeMex.Math.MathObjectType.Subscript:
        case ZenbeMex.Math.MathObjectType.SubSuperscript:
        case ZenbeMex.Math.MathObjectType.Superscript:
            return 0.7;
        default:
            return 1d;
        }
    }
    /// <summary>
    /// Uses the first collected run's key, or the paragraph break font when no runs exist.
    /// </summary>
    private FontKey GetParagraphFontKey(ZenbeMex.Paragraph paragraph) {
        if (currentRow == null) {
            return FontKey.FromFont(paragraph.ParagraphBreakFont, document, ScriptKind.Ascii);
        }
        return currentRow.GetFirstRun().GetFontKey();
    }
    /// <summary>
    /// Marks columns from GetSpaceAfter() for GetIndentRight() columns; values 2 and 3 mark columns
    /// 2, 3 and 4, growing the list with nulls as needed.
    /// </summary>
    private void RegisterFormatColumns(IParagraphFormat format) {
        int end = format.GetSpaceAfter() + format.GetIndentRight();
        while (columnOwners.Count < end) {
            columnOwners.Add(null);
        }
        for (int i = format.GetSpaceAfter(); i < end; i++) {
            columnOwners[i] = format;
        }
    }
    /// <summary>
    /// Marks the box's columns, growing the list with nulls as needed.
    /// </summary>
    private void RegisterBoxColumns(LineBox box) {
        int end = box.GetColumn() + box.GetSpan();
        while (columnOwners.Count < end) {
            columnOwners.Add(null);
        }
        for (int i = box.GetColumn(); i < end; i++) {
            columnOwners[i] = box;
        }
    }
    /// <summary>
    /// Columns never registered in this table give null.
    /// </summary>
    private object GetColumnOwner(int column) {
        if (columnOwners.Count <= column) {
            return null;
        }
        return columnOwners[column];
    }
    private ShapeLayout2 FindCurrentItem() {
        return floatingLayout.FindLayoutItem(rowIndex, columnIndex);
    }
    /// <summary>
    /// Walks up through enclosing cells and returns the topmost, or null when the paragraph is not
    /// in a cell.
    /// </summary>
    private static ZenbeMex.Tables.Cell GetOutermostCell(ZenbeMex.Paragraph paragraph) {
        ZenbeMex.Tables.Cell cell = paragraph.GetParentCell();
        ZenbeMex.Tables.Cell outer;
        for (; cell != null; cell = outer) {
            outer = (ZenbeMex.Tables.Cell)cell.GetAncestor(ZenbeMex.NodeType.Cell);
            if (outer == null) {
                break;
            }
        }
        return cell;
    }
    private double GetColumnsWidth(int start, int end) {
        return metrics.GetWidth(start, end);
    }
    /// <summary>
    /// UseCurrentLocale gives an empty candidate list, Auto a list seeded with the culture detected
    /// from the document; any other mode throws.
    /// </summary>
    private CultureCandidateList CreateCultureList() {
        switch (dateTimeParsingMode) {
        case ZenbeMex.Saving.XlsxDateTimeParsingMode.UseCurrentLocale:
            return new CultureCandidateList();
        case ZenbeMex.Saving.XlsxDateTimeParsingMode.Auto:
            return new CultureCandidateList(DocumentCultureDetector.DetectCulture(document));
        default:
            throw new System.ArgumentOutOfRangeException();
        }
    }
    /// <summary>
    /// Scales the font key by the math factor when it differs from 1 by more than 0.01, so a 10 pt
    /// superscript becomes 7 pt, then appends the text to the last run if its key is equal or adds
    /// a new run.
    /// </summary>
    void IFontApplier.ApplyFont(string text, ZenbeMex.Font font, ScriptKind script) {
        if (currentRow == null) {
            currentRow = new IBuildContext();
        }
        FontKey key = FontKey.FromFont(font, document, script);
        if (!MathUtil.AreClose(GetMathScale(), 1d, 0.01)) {
            key.SetSize(key.GetSize() * GetMathScale());
        }
        IRunNode lastRun = currentRow.GetLastRun();
        if (lastRun != null && object.Equals(lastRun.GetFontKey(), key)) {
            lastRun.SetText(lastRun.GetText() + text);
            return;
        }
        currentRow.GetRuns().AddRun(text, key);
    }
    internal System.Collections.Generic.IList<ShapeLayout2> GetFloatingItems() {
        return floatingLayout.GetItems();
    }
    internal bool HasColumns() {
        return metrics.HasColumns();
    }
    internal double GetDefaultLineHeight() {
        return textMeasurer.MeasureRun(GetFontEntries().GetDefaultFont().GetFontKey(), false);
    }
    internal int GetColumnCount() {
        // The count is the number of column edges.
        return metrics.GetColumnEdges().Length;
    }
    internal bool CanFlush() {
        // Flushing waits until no table is open and the session holds nothing pending.
        return !IsInTable() && !session.HasPending();
    }
    public bool IsInTable() {
        return currentTable != null;
    }
    private double GetCurrentWidth() {
        return this.GetColumnsWidth(columnIndex, columnIndex + columnSpan);
    }
    private ParagraphWeights GetParagraphWeights() {
        return session.GetParagraphWeights();
    }
    private FontEntryList GetFontEntries() {
        return exportContext.GetFontEntries();
    }
    private System.Collections.Generic.IList<IBuildContext> GetBuildContexts() {
        return exportContext.GetBuildContexts();
    }
    /// <summary>
    /// Row heights are kept in the page's GetWidths list and fixed row heights in its GetHeights
    /// list.
    /// </summary>
    private System.Collections.Generic.List<double> GetRowHeights() {
        return GetCurrentPage().GetWidths();
    }
    private System.Collections.Generic.List<double> GetFixedRowHeights() {
        return GetCurrentPage().GetHeights();
    }
    /// <summary>
    /// Returns the last page, or null when the export context has none.
    /// </summary>
    private PageData GetCurrentPage() {
        int count = exportContext.GetPages().Count;
        if (count <= 0) {
            return null;
        }
        return exportContext.GetPages()[count - 1];
    }
}
