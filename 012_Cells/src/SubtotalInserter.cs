/// <summary>
/// Inserts subtotal rows into a worksheet range: each run of rows whose group-column text matches
/// case-insensitively gets a styled label row whose total columns hold formulas built from a shared
/// prefix and the run's row span. Apply must run first, because it fills every field the passes
/// read. It turns relative column offsets into absolute ones, optionally clears earlier subtotal
/// rows, then calls InsertBelow (forward scan, subtotal after each run) or InsertAbove (backward
/// scan, subtotal before each run). Both passes share currentRow and range and raise range.bhlx as
/// rows are added, so their loop bounds follow the growing data. Earlier subtotal rows are
/// recognized by formula text starting with the same pool string the formula prefix begins with.
/// </summary>
internal sealed class SubtotalInserter {
    /// <summary>
    /// Copy of the area given to Apply. Its bhly..bhlz span bounds the subtotal-formula scans, and
    /// bhlw..bhlx bounds the row passes, whose bhlx is incremented as rows are added.
    /// </summary>
    [Tracked]
    private CellRange6 range;

    /// <summary>
    /// Passed to settings.yon and yop for the label texts, and to IdGenerator.bgwc for the number
    /// placed in every formula prefix.
    /// </summary>
    private ColumnInfo function;

    /// <summary>
    /// Same array object as the caller's totalList. Apply adds area.bhly to each entry in place, so
    /// these become absolute column indexes and the caller's array changes too.
    /// </summary>
    private int[] totalColumns;

    private bool replace;

    /// <summary>
    /// Gates only the per-group boui calls. Each pass still makes one final boui call regardless.
    /// </summary>
    private bool pageBreaks;

    /// <summary>
    /// Keeps the caller's flag unchanged even when Apply picks the other pass locally. InsertAbove
    /// reads it to decide whether a subtotal row found at bhlw ends the scan.
    /// </summary>
    private bool summaryBelowData;

    /// <summary>
    /// Set true by the constructor and never cleared here, so every aigy call it guards runs.
    /// </summary>
    private bool groupRows;

    /// <summary>
    /// Cursor shared by Apply and both passes. Each of them resets it before scanning.
    /// </summary>
    private int currentRow;

    /// <summary>
    /// Holds the relative offset until Apply adds area.bhly to it, just before the passes need an
    /// absolute column.
    /// </summary>
    private int groupByColumn;

    [Tracked]
    private Worksheet2 sheet;

    [Tracked]
    private RowCollection2 cells;

    private int labelColumn;

    /// <summary>
    /// Parallel to totalColumns: entry i is the bbyz text for column totalColumns[i], spliced into
    /// that column's formulas.
    /// </summary>
    private string[] columnNames;

    /// <summary>
    /// Default only: Apply overwrites it from the annotation settings for the chosen function.
    /// </summary>
    private string totalSuffix = StringPool.Lookup(-187720007);

    private string grandTotalLabel = StringPool.Lookup(-188082754);

    internal SubtotalInserter(Worksheet2 worksheet) {
        sheet = worksheet;
        cells = worksheet.aify();
        groupRows = true;
    }

    /// <summary>
    /// The groupBy offset and the totalList entries are relative to area.bhly. The belowData
    /// parameter is reassigned locally when replaceExisting is false, so the caller's choice then
    /// has no effect on placement.
    /// </summary>
    internal void Apply(CellRange6 area, int groupBy, ColumnInfo func, int[] totalList, bool replaceExisting, bool insertPageBreaks, bool belowData) {
        range = area;
        groupByColumn = groupBy;
        function = func;
        totalColumns = totalList;
        replace = replaceExisting;
        pageBreaks = insertPageBreaks;
        summaryBelowData = belowData;
        bool found;
        int i; 
        int col; 
        int k;
        int j;
        Row row;

        int t;
        int r;

        Row current;
        CellEditor cell;

        int maxLevel; 
        AnnotationSettings settings = sheet.aihd().bcwg().apni().bsns();

        totalSuffix = settings.yon(func);

        grandTotalLabel = settings.yop(func);

        // The label defaults to the group column itself. It moves only when that column is also
        // one of the totaled columns.
        labelColumn = area.bhly + groupBy;
        found = false;

        for (k = totalList.Length - 1; k >= 0; k--) {
            if (totalList[k] == groupBy) {
                found = true;
            }
        }

        // Searches leftward for the nearest column not being totaled. Example: groupBy 2,
        // totalList {2} → col 1 is free, so labelColumn = bhly+1. With totalList {0,1,2}, no
        // column qualifies and the branch below runs.
        if (found) {
            found = false;
            for (col = groupBy - 1; col >= 0; col--) {
                found = true;
                for (j = totalList.Length - 1; j >= 0; j--) {
                    if (totalList[j] == col) {
                        found = false;
                        break;
                    }
                }
                if (found) {
                    labelColumn = area.bhly + col;
                    break;
                }
            }
            // With no free column, aigd is called at bhly and both area column bounds move right
            // by one. labelColumn keeps the old bhly, and the offsets added below use the shifted
            // start.
            if (!found) {
                labelColumn = area.bhly;
                sheet.aigd(area.bhly);
                area.bhly++;
                area.bhlz++;
            }
        }
        // Example: totalList {2,3} with bhly 1 becomes {3,4}. columnNames is taken from the same
        // absolute indexes.
        columnNames = new string[totalList.Length];
        for (i = 0; i < totalList.Length; i++) {
            columnNames[i] = DateConverter3.bbyz(totalList[i] + area.bhly);
            totalList[i] += area.bhly;
        }

        // For each row in the span, bouj is queried at the next row index, and any result other
        // than -1 is passed to boui.
        currentRow = area.bhlw;
        while (currentRow <= area.bhlx) {
            int breakIndex = sheet.aift().bouj(currentRow + 1);
            if (breakIndex != -1) {
                sheet.aift().boui(breakIndex);
            }

            currentRow++;
        }

        groupByColumn = area.bhly + groupBy;
        if (replaceExisting) {
            bool levelChanged = false;
            currentRow = area.bhlw;
            while (currentRow <= area.bhlx) {
                // Each row has its byte value zeroed. Rows with a prefixed formula in any total
                // column go to aifz. The post-decrement hands aifz the current index and steps
                // back one, so after currentRow++ the same index, now holding the next row, is
                // examined again, while bhlx shrinks to match.
                row = cells.GetCellWithOptions(currentRow, true, false, false);
                if (row != null) {
                    if (row.GetByteValue() != 0) {
                        row.SetByteValue((byte)0);
                        levelChanged = true;
                    }

                    for (t = 0; t < totalList.Length; t++) {
                        cell = row.RequireCell(totalList[t]);
                        if (cell != null && cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294))) {
                            sheet.aifz(currentRow--);
                            area.bhlx--;
                            break;
                        }
                    }
                }

                currentRow++;
            }

            // Finds the largest byte value among rows whose GetCount falls in bhlw..bhlx. The loop
            // stops at the first row past bhlx, so later rows are never examined. The result goes
            // to aigr.
            if (levelChanged) {
                maxLevel = 0;
                for (r = 0; r < cells.GetRowCount(); r++) {
                    current = cells.GetRow(r);
                    if (current.GetCount() >= area.bhlw) {
                        if (current.GetCount() > area.bhlx) {
                            break;
                        }

                        if (current.GetByteValue() > maxLevel) {
                            maxLevel = current.GetByteValue();
                        }
                    }
                }

                sheet.aigr((byte)maxLevel);
            }
        } else {
            // Without replacement, placement follows the first row: if it already carries a
            // subtotal formula, the pass inserts above the data.
            belowData = !RowHasSubtotal(area.bhlw);
        }

        if (belowData) {
            InsertBelow();
        } else {
            InsertAbove();
        }
    }

    /// <summary>
    /// Scans the range's columns left to right, noting the first cell that is neither tor nor a
    /// formula. Returns that column once a prefixed formula is met, otherwise -1. Example: columns
    /// 1..4, text at 1 and subtotal at 3 → 1. If the subtotal comes before any value cell → -1.
    /// </summary>
    private int FindFirstValueColumn(Row row) {
        int first = -1;
        for (int column = range.bhly; column <= range.bhlz; column++) {
            CellEditor cell = row.RequireCell(column);
            if (cell != null) {
                if (!cell.tor()) {
                    if (!cell.HasFormula() && first == -1) {
                        first = column;
                    }

                    if (cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294))) {
                        return first;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Looks the row up by index and returns false when absent. Otherwise returns true if any range
    /// column has a prefixed formula.
    /// </summary>
    private bool RowHasSubtotal(int rowIndex) {
        Row row = sheet.aify().GetCellWithOptions(rowIndex, true, false, false);
        if (row == null) {
            return false;
        }

        for (int column = range.bhly; column <= range.bhlz; column++) {
            CellEditor cell = row.RequireCell(column);
            if (cell != null) {
                if (cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294))) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same test as RowHasSubtotal on a row already fetched, so the caller must pass a non-null
    /// row.
    /// </summary>
    internal bool IsSubtotalRow(Row row) {
        for (int column = range.bhly; column <= range.bhlz; column++) {
            CellEditor cell = row.RequireCell(column);
            if (cell != null) {
                if (cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294))) {
                    return true;
                }
            }

            continue;
        }

        return false;
    }

    /// <summary>
    /// Scans forward. start is the first data row of the current run and previous is its group
    /// text. Each change of text ends a run at currentRow, where a subtotal row is written.
    /// </summary>
    private void InsertBelow() {
        int start;
        bool done = false;
        int subtotalRow = -1;
        System.Text.StringBuilder formula;
        System.Text.StringBuilder lastFormula;
        System.Text.StringBuilder grandFormula;
        string previous = string.Empty;

        start = -1;
        Row row;
        int i;
        int j;
        int k;
        string text;
        string prefix;

        CellFormat7 format;
        int styleIndex;
        bool hasSubtotal;

        CellEditor cell;
        int functionNumber = IdGenerator.bgwc(function);

        // Shared prefix for every formula written by this pass. Each formula is completed as
        // prefix + name + first + ':' + name + last + ')'.
        prefix = StringPool.Lookup(-188055294) + functionNumber.ToString() + StringPool.Lookup(-187725979);

        // One format with bmkp().tip and bmkn set is registered through bcvn. The returned index
        // styles every label this pass writes.
        format = new CellFormat7(sheet.aihd());

        format.bmkp().tip(true);
        format.bmkn(true);
        styleIndex = sheet.aihd().bcvn(format);
        currentRow = range.bhlw;
        for (; currentRow <= range.bhlx; currentRow++) {
            hasSubtotal = false;
            row = cells.GetCellWithOptions(currentRow, true, false, false);
            if (row != null) {
                cell = row.RequireCell(groupByColumn);
                // Empty group cell: skipped when replacing. On the last row it ends the pass.
                // Elsewhere it counts as an existing subtotal row only if FindFirstValueColumn
                // finds a value column before a prefixed formula.
                if (cell == null || cell.GetValueType() == CellKind3.Null) {
                    if (replace) {
                        continue;
                    }
                    if (range.bhlx == currentRow) {
                        done = true;
                    } else {
                        if (FindFirstValueColumn(row) != -1) {
                            subtotalRow = currentRow;
                            hasSubtotal = true;
                        }

                        if (!hasSubtotal) {
                            continue;
                        }
                    }
                }

                text = cell == null ? string.Empty : cell.GetRawText();
                if (!hasSubtotal) {
                    // First non-blank row opens the run. start snaps back to bhlw so leading rows
                    // with blank group cells join the first run.
                    if (start == -1) {
                        previous = text;
                        start = currentRow > range.bhlw ? range.bhlw : currentRow;
                        continue;
                    }

                    // Text equal ignoring case, or still at the run's first row, keeps extending
                    // the run.
                    if (string.Compare(text, previous, true) == 0 || start + 1 > currentRow) {
                        previous = text;
                        continue;
                    }

                    // A group change landing on an existing subtotal row records subtotalRow and
                    // keeps scanning, unless it is the last row.
                    if (!replace && RowHasSubtotal(currentRow)) {
                        if (subtotalRow == -1) {
                            subtotalRow = currentRow + 1;
                        }

                        if (currentRow != range.bhlx) {
                            continue;
                        }

                        done = true;
                    }
                }

                // After aige, bhlx grows by one so the loop reaches the data shifted past the new
                // subtotal row.
                sheet.aige(currentRow);
                range.bhlx++;
                // Example: start 2 and currentRow 6 give name+'3:'+name+'6' between prefix and
                // ')'. start+1 turns the zero-based start into the one-based number used in the
                // text.
                for (i = 0; i < totalColumns.Length; i++) {
                    formula = new System.Text.StringBuilder(prefix);
                    formula.Append(columnNames[i]);
                    formula.Append(start + 1);
                    formula.Append(':');
                    formula.Append(columnNames[i]);
                    formula.Append(currentRow);
                    formula.Append(')');
                    sheet.aifr(currentRow, totalColumns[i], false).SetFormulaText(formula.ToString());
                }

                // The label is the finished run's text, a pool separator, then totalSuffix.
                CellEditor label = sheet.aifr(currentRow, labelColumn, false);
                label.SetText(previous + StringPool.Lookup(-187746057) + totalSuffix);
                label.SetStyleIndex(styleIndex);

                // The aigy span ends before the recorded subtotal row if one was found, else just
                // above the new subtotal row.
                if (groupRows) {
                    if (subtotalRow != -1) {
                        sheet.aigy(start, subtotalRow - 1, false);
                    } else {
                        sheet.aigy(start, currentRow - 1, false);
                    }
                }

                if (pageBreaks && !done) {
                    sheet.aift().boui(currentRow + 1, 0);
                }

                previous = text;
                // After an existing subtotal, consecutive subtotal rows are skipped, and start
                // becomes the first non-subtotal row. Reaching bhlx ends the pass. Otherwise the
                // cursor steps back so the loop increment lands on that row.
                if (subtotalRow != -1) {
                    currentRow++;
                    start = currentRow + 1;
                    currentRow++;
                    while (currentRow < range.bhlx) {
                        row = sheet.aify().GetCellWithOptions(currentRow, true, false, false);
                        if (row == null || !IsSubtotalRow(row)) {
                            start = currentRow;
                            break;
                        }

                        currentRow++;
                    }

                    if (currentRow == range.bhlx) {
                        done = true;
                    } else {
                        currentRow--;
                    }
                } else {
                    // Skips the row just written so the next run starts right after it.
                    currentRow++;
                    start = currentRow;
                }

                subtotalRow = -1;
                if (done) {
                    break;
                }
            }
        }
        // The final run has no following group change, so its subtotal is written here after aigj,
        // using the same label and formula layout.
        if (!done && start != -1) {
            sheet.aigj(currentRow, 1);
            CellEditor lastLabel = sheet.aifr(currentRow, labelColumn, false);
            lastLabel.SetText(previous + StringPool.Lookup(-187746057) + totalSuffix);
            lastLabel.SetStyleIndex(styleIndex);
            if (groupRows) {
                sheet.aigy(start, currentRow - 1, false);
            }

            for (j = 0; j < totalColumns.Length; j++) {
                lastFormula = new System.Text.StringBuilder(prefix);
                lastFormula.Append(columnNames[j]);
                lastFormula.Append(start + 1);
                lastFormula.Append(':');
                lastFormula.Append(columnNames[j]);
                lastFormula.Append(currentRow);
                lastFormula.Append(')');
                sheet.aifr(currentRow, totalColumns[j], false).SetFormulaText(lastFormula.ToString());
            }

            currentRow++;
            // When replacing, a grand total row follows. Its formulas span bhlw+1 to bhlx+1 in the
            // formula text.
            if (replace) {
                sheet.aigj(currentRow, 1);
                CellEditor grandLabel = sheet.aifr(currentRow, labelColumn, false);
                grandLabel.SetText(grandTotalLabel);
                grandLabel.SetStyleIndex(styleIndex);
                for (k = 0; k < totalColumns.Length; k++) {
                    grandFormula = new System.Text.StringBuilder(prefix);
                    grandFormula.Append(columnNames[k]);
                    grandFormula.Append(range.bhlw + 1);
                    grandFormula.Append(':');
                    grandFormula.Append(columnNames[k]);
                    grandFormula.Append(range.bhlx + 1);
                    grandFormula.Append(')');
                    sheet.aifr(currentRow, totalColumns[k], false).SetFormulaText(grandFormula.ToString());
                }
            }
        }

        // Covers the whole range with one aigy call unless the pass ended early.
        if (groupRows && !done) {
            sheet.aigy(range.bhlw, currentRow - 1, false);
        }

        // This final boui call runs regardless of pageBreaks.
        sheet.aift().boui(currentRow + 1, 0);
    }

    /// <summary>
    /// Scans backward from bhlx. end is the last row of the run being closed. When the text changes
    /// at currentRow, the subtotal row is placed at currentRow+1, directly above the later run.
    /// </summary>
    private void InsertAbove() {
        int end;
        CellEditor cell;
        System.Text.StringBuilder formula;
        System.Text.StringBuilder lastFormula;
        System.Text.StringBuilder grandFormula;
        int t;
        int v;
        int x;
        int subtotalRow;
        string previous;
        int insertRow;
        bool done = false;
        subtotalRow = -1;
        previous = string.Empty;

        end = -1;
        int k;
        string prefix;

        CellFormat7 format;
        int styleIndex;
        string text;
        bool hasSubtotal;
        Row row;
        int functionNumber = IdGenerator.bgwc(function);

        prefix = StringPool.Lookup(-188055294) + functionNumber.ToString() + StringPool.Lookup(-187725979);

        format = new CellFormat7(sheet.aihd());

        format.bmkp().tip(true);
        format.bmkn(true);
        styleIndex = sheet.aihd().bcvn(format);
        currentRow = range.bhlx;
        for (; currentRow >= range.bhlw; currentRow--) {
            // Rows with no group cell or an empty one are passed over, so they join the run around
            // them.
            cell = sheet.aify().GetCellAnchor(currentRow, groupByColumn, true, false, false);
            if (cell != null) {
                if (cell.GetValueType() != CellKind3.Null) {
                    text = cell.GetRawText();
                    if (end == -1) {
                        previous = text;
                        // The bottom-most non-blank row opens the first run. end becomes bhlx, so
                        // trailing rows with blank group cells fall in that run.
                        end = currentRow < range.bhlx ? range.bhlx : currentRow;
                    } else if (string.Compare(text, previous, true) != 0) {
                        // Without replacement, a group change on a row with a prefixed formula in
                        // a total column records the first such row and skips insertion. At bhlw
                        // with summaryBelowData false, it ends the scan instead.
                        if (!replace) {
                            row = sheet.aify().GetCellWithOptions(currentRow, true, false, false);
                            hasSubtotal = false;

                            for (k = 0; k < totalColumns.Length; k++) {
                                cell = row.RequireCell(totalColumns[k]);
                                if (cell != null && cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294))) {
                                    hasSubtotal = true;
                                    break;
                                }
                            }

                            if (hasSubtotal) {
                                if (subtotalRow == -1) {
                                    subtotalRow = currentRow;
                                }

                                if (summaryBelowData || currentRow != range.bhlw) {
                                    continue;
                                }

                                done = true;
                            }
                        }

                        // Placing the subtotal at insertRow pushes the later run down one row,
                        // hence end++. Example: run rows 5..8, change at 4 → insertRow 5, end 9,
                        // formula span insertRow+2..end+1 = 7..10 in one-based text.
                        insertRow = currentRow + 1;
                        end++;
                        sheet.aige(insertRow);
                        range.bhlx++;
                        for (t = 0; t < totalColumns.Length; t++) {
                            formula = new System.Text.StringBuilder(prefix);
                            formula.Append(columnNames[t]);
                            formula.Append(insertRow + 2);
                            formula.Append(':');
                            formula.Append(columnNames[t]);
                            formula.Append(end + 1);
                            formula.Append(')');
                            sheet.aifr(insertRow, totalColumns[t], false).SetFormulaText(formula.ToString());
                        }

                        CellEditor label = sheet.aifr(insertRow, labelColumn, false);
                        label.SetText(previous + StringPool.Lookup(-187746057) + totalSuffix);
                        label.SetStyleIndex(styleIndex);

                        // The aigy span starts two rows below a recorded subtotal row, otherwise
                        // just below the new subtotal row.
                        if (groupRows) {
                            if (subtotalRow != -1) {
                                sheet.aigy(subtotalRow + 2, end, false);
                            } else {
                                sheet.aigy(insertRow + 1, end, false);
                            }
                        }

                        subtotalRow = -1;
                        if (pageBreaks && !done) {
                            sheet.aift().boui(end + 1, 0);
                        }

                        previous = text;

                        // The row where the text changed is the last row of the next, earlier run.
                        end = currentRow;
                        if (done) {
                            break;
                        }
                    }
                }
            }
        }

        // The loop leaves currentRow one above its stop, so the increment points at the top run's
        // first row, where its subtotal is placed.
        currentRow++;
        if (!done) {
            end++;
            sheet.aigj(currentRow, 1);
            range.bhlx++;
            CellEditor lastLabel = sheet.aifr(currentRow, labelColumn, false);
            lastLabel.SetText(previous + StringPool.Lookup(-187746057) + totalSuffix);
            lastLabel.SetStyleIndex(styleIndex);
            if (groupRows) {
                sheet.aigy(currentRow + 1, end, false);
            }

            for (v = 0; v < totalColumns.Length; v++) {
                lastFormula = new System.Text.StringBuilder(prefix);
                lastFormula.Append(columnNames[v]);
                lastFormula.Append(currentRow + 2);
                lastFormula.Append(':');
                lastFormula.Append(columnNames[v]);
                lastFormula.Append(end + 1);
                lastFormula.Append(')');
                sheet.aifr(currentRow, totalColumns[v], false).SetFormulaText(lastFormula.ToString());
            }

            // A second aigj at the same index pushes the top subtotal down, so the grand total
            // sits first, spanning bhlw+2 to bhlx+1 in the formula text.
            if (replace) {
                sheet.aigj(currentRow, 1);
                range.bhlx++;
                CellEditor grandLabel = sheet.aifr(currentRow, labelColumn, false);
                grandLabel.SetText(grandTotalLabel);
                grandLabel.SetStyleIndex(styleIndex);
                for (x = 0; x < totalColumns.Length; x++) {
                    grandFormula = new System.Text.StringBuilder(prefix);
                    grandFormula.Append(columnNames[x]);
                    grandFormula.Append(range.bhlw + 2);
                    grandFormula.Append(':');
                    grandFormula.Append(columnNames[x]);
                    grandFormula.Append(range.bhlx + 1);
                    grandFormula.Append(')');
                    sheet.aifr(currentRow, totalColumns[x], false).SetFormulaText(grandFormula.ToString());
                }
            }
        }

        // The whole-range aigy call starts at bhlw+1, below the first inserted row.
        if (groupRows) {
            sheet.aigy(range.bhlw + 1, range.bhlx, false);
        }

        sheet.aift().boui(end + 1, 0);
    }
}
