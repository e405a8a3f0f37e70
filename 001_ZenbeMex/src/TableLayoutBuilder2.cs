/*
 * Builds a document table from a table model by driving DocumentBuilder. Spanning rows whose
 * descriptor reports dlrn() come first, then one row per model row, then the remaining spanning
 * rows, followed by table-wide borders, indent and finalization. Style scope lives on the
 * conversion context, which ImportRow enters for each row style and row and later leaves. Border
 * resolution ranks candidates from the cell, row, row style, column, column group and table with
 * CompareTo, and that ranking also decides which outer borders RemoveOuterBorders strips. The
 * fields currentRow and currentCell act as a cursor that the border lookups read, so they must
 * point at the cell being handled.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed partial class TableLayoutBuilder2
{
    private readonly ZenbeMex.DocumentBuilder builder;
    private readonly ConversionOptions2 context;
    private readonly BorderFactory borderFactory;
    private readonly ITableCellFormatter cellFormatter;
    private readonly ScopeTracker scopeTracker;
    private readonly IDocumentVisitor visitor;
    /// <summary>
    /// Set by each BuildTable call and read by all the border, width and padding helpers.
    /// </summary>
    private TableModel model;
    /// <summary>
    /// Row style currently entered on the context. It is compared by reference, so a new enter
    /// happens only when consecutive rows switch style object, and BuildTable leaves it after the
    /// last body row.
    /// </summary>
    private TableRowStyle currentRowStyle;
    /// <summary>
    /// Model row being imported or examined; the border getters read it, and ImportRow and
    /// ClearEdgeCellBorder set it back to null when done.
    /// </summary>
    private TableRowData currentRow;
    /// <summary>
    /// Cell whose source border set GetCellBorder and both ResolveBorders overloads read;
    /// ClearRowBorders and ClearEdgeCellBorder set it before calling GetEffectiveBorder.
    /// </summary>
    private CellMergeState currentCell;
    /// <summary>
    /// Stays true until the first imported row whose style lacks dzty(). Heading format therefore
    /// goes only to an unbroken run of rows at the top.
    /// </summary>
    private bool isHeadingRow;
    private bool isRightToLeft;
    private readonly bool useExplicitIndent;
    /// <summary>
    /// Inside borders taken from the table properties after the header rows are added;
    /// ApplyInsideBorders and ResolveBorders use them for body rows.
    /// </summary>
    private BorderSpec4 horizontalBorder;
    private BorderSpec4 verticalBorder;
    private readonly TableFinalizer tableFinalizer;
    private readonly BookmarkManager bookmarkManager;

    internal TableLayoutBuilder2(ZenbeMex.DocumentBuilder builder, ConversionOptions2 context,
        ITableCellFormatter cellFormatter, ScopeTracker scopeTracker, IDocumentVisitor visitor,
        bool useExplicitIndent, TableFinalizer tableFinalizer, BookmarkManager bookmarkManager,
        BorderFactory borderFactory)
    {
        this.builder = builder;
        this.context = context;
        this.cellFormatter = cellFormatter;
        this.scopeTracker = scopeTracker;
        this.visitor = visitor;
        this.useExplicitIndent = useExplicitIndent;
        this.tableFinalizer = tableFinalizer;
        this.bookmarkManager = bookmarkManager;
        this.borderFactory = borderFactory;
    }

    /// <summary>
    /// Returns null without starting a table when amaa() or amaf() is zero; amaa() bounds the
    /// body-row loop and amaf() the cells of each spanning row. addCellAlwaysEvenIfEmpty forces the
    /// final fivp() call even when fivw() holds.
    /// </summary>
    internal ZenbeMex.Tables.Table BuildTable(TableModel source, bool addCellAlwaysEvenIfEmpty, IBookmarkTarget bookmarkTarget)
    {
        this.model = source;
        if (model.amaa() == 0 || model.amaf() == 0)
            return null;

        ZenbeMex.Tables.Table table = builder.StartTable();
        if (bookmarkManager != null)
            bookmarkManager.TrackTable(bookmarkTarget, table);

        scopeTracker.ApplyTable(table, context.euox());
        isRightToLeft = context.euog();
        builder.ParagraphFormat.ClearFormatting();

        int headerRowCount = 0;

        // First pass over the descriptors: those with dlrn() true become spanning rows ahead of
        // the body and are counted as header rows. A later pass adds the rest after the body as
        // footer rows.
        for (int i = 0; i < model.amad(); i++)
        {
            RowDescriptor descriptor = model.alzy(i);
            if (descriptor.dlrn())
            {
                headerRowCount++;
                this.AddSpanningRow(descriptor);
            }
        }

        // The inside borders are resolved once per table, here, and reused for every body row.
        PropertyBag5 tableProperties = context.euox();
        horizontalBorder = borderFactory.copw(tableProperties, ZenbeMex.BorderType.Horizontal, false);
        verticalBorder = borderFactory.copw(tableProperties, ZenbeMex.BorderType.Vertical, false);

        currentRowStyle = null;
        // Reset so the heading run starts again with the first body row of this table.
        isHeadingRow = true;

        for (int rowIndex = 0; rowIndex < model.amaa(); rowIndex++)
        {
            this.ImportRow(rowIndex);
            // Inside borders go on the row that the builder's current paragraph belongs to, and
            // are skipped when fheu() returns null.
            ZenbeMex.Tables.Row row = builder.CurrentParagraph.fheu();
            if (row != null)
                this.ApplyInsideBorders(row);
        }

        // Leaves the last row style entered by ImportRow, balancing its enter call.
        if (currentRowStyle != null)
        {
            context.euob();
            currentRowStyle = null;
        }

        int footerRowCount = 0;

        for (int i = 0; i < model.amad(); i++)
        {
            RowDescriptor descriptor = model.alzy(i);
            if (!descriptor.dlrn())
            {
                footerRowCount++;
                this.AddSpanningRow(descriptor);
            }
        }

        table.AllowAutoFit = true;

        // The header and footer counts from both passes let the cell formatter and
        // ApplyTableBorders tell those rows apart from body rows.
        cellFormatter.bezo(table, headerRowCount, footerRowCount, model.amak(), model.amal());
        this.ApplyTableBorders(table, headerRowCount, footerRowCount);
        this.ApplyIndent(table);
        tableFinalizer.epbb(table);

        // amai() also switches FormatCell to per-side border resolution. Here it strips outer
        // borders that came only from the table level: the top only when there are no header rows,
        // the bottom only when there are no footer rows.
        if (model.amai())
        {
            this.RemoveOuterBorders(headerRowCount == 0, footerRowCount == 0);
        }

        builder.EndTable();

        if (!table.fivw() || addCellAlwaysEvenIfEmpty)
            table.fivp();

        return table;
    }

    /// <summary>
    /// Removes keys 4090 and 4100 first, so a row keeps no inside border when the matching spec is
    /// null or not visible. The horizontal spec goes to 4090 and the vertical one to 4100.
    /// </summary>
    private void ApplyInsideBorders(ZenbeMex.Tables.Row tableRow)
    {
        TableProperties rowProperties = tableRow.fiuj();

        rowProperties.Remove(4090);
        rowProperties.Remove(4100);

        if (horizontalBorder != null && horizontalBorder.HasVisibleBorder())
            horizontalBorder.ApplyBorder(rowProperties, 4090);

        if (verticalBorder != null && verticalBorder.HasVisibleBorder())
            verticalBorder.ApplyBorder(rowProperties, 4100);
    }

    /// <summary>
    /// Enters row style and row scope on the context and emits the row's cells and row formatting
    /// only when eupb() returns 0, then leaves the row scope. The row style scope stays open across
    /// consecutive rows that share the same style object.
    /// </summary>
    private void ImportRow(int rowIndex)
    {
        currentRow = model[rowIndex];
        // When the style changes, the previous style is left before the new one is entered, so at
        // most one row style is open at a time.
        if (currentRow.basz() != currentRowStyle)
        {
            if (currentRowStyle != null)
                context.euob();

            currentRowStyle = currentRow.basz();
            context.euob((IStyledNode2)currentRowStyle.dztw(), true);
        }

        context.euob((IStyledNode2)currentRow.basw(), true);
        if (context.eupb() == 0)
        {
            // Each of the batb() cells is inserted with its model row and column index, which
            // border resolution later uses to find table edges.
            for (int cellIndex = 0; cellIndex < currentRow.batb(); cellIndex++)
            {
                this.InsertCell(currentRow[cellIndex], rowIndex, cellIndex);
            }

            ZenbeMex.Tables.Row row = builder.CurrentParagraph.fheu();
            this.ApplyRowFormatting(row);

            // Only raises the height. A model height of 20 over a current height of 15 makes the
            // row 20 with AtLeast, while a model height of 10 leaves it at 15.
            if (!MathUtil.efpt(currentRow.basx()) && currentRow.basx() > row.RowFormat.Height)
            {
                row.RowFormat.Height = currentRow.basx();
                row.RowFormat.HeightRule = ZenbeMex.HeightRule.AtLeast;
            }

            // Checked after the height step, so this property sets the rule to Exactly even when
            // the height was just set to AtLeast. This comparison is case-sensitive, unlike the
            // next one.
            if (context.euox().fbeb(StringTable2.Lookup(-2076430056)) == StringTable2.Lookup(-2076432461))
            {
                row.RowFormat.HeightRule = ZenbeMex.HeightRule.Exactly;
            }

            if (String.Equals(context.euox().fbeb(StringTable2.Lookup(-2076432361)), StringTable2.Lookup(-2076430770), StringComparison.OrdinalIgnoreCase))
            {
                row.RowFormat.AllowBreakAcrossPages = false;
            }

            // Once a row without dzty() is seen, no later row of this table is marked as a
            // heading, even if its style has dzty().
            if (isHeadingRow)
            {
                if (currentRow.basz().dzty())
                {
                    row.RowFormat.HeadingFormat = true;
                }
                else
                {
                    isHeadingRow = false;
                }
            }

            if (bookmarkManager != null)
            {
                bookmarkManager.EndTrackedBookmark((IStyledNode2)currentRow.basw());
            }

            builder.EndRow();
        }

        // Leaves the row scope entered above, whether or not cells were emitted.
        context.euob();
        currentRow = null;
    }

    /// <summary>
    /// Emits one row whose amaf() cells form a single horizontal merge. The first cell is built
    /// from dlrm() and marked First, and each later cell is marked Previous and linked to it. Row
    /// and column index -1 tell border resolution this is not a model row. With one column the cell
    /// is left unmerged.
    /// </summary>
    private void AddSpanningRow(RowDescriptor descriptor)
    {
        CellMergeState firstCell = new CellMergeState(descriptor.dlrm(), (BorderSet5)null);
        if (model.amaf() > 1)
            firstCell.SetHorizontalMerge(ZenbeMex.Tables.CellMerge.First);

        this.InsertCell(firstCell, -1, -1);

        for (int i = 1; i < model.amaf(); i++)
        {
            CellMergeState nextCell = new CellMergeState((BorderSet5)null);
            nextCell.SetHorizontalMerge(ZenbeMex.Tables.CellMerge.Previous);
            nextCell.SetPreviousCell(firstCell);
            this.InsertCell(nextCell, -1, -1);
        }

        builder.EndRow();
    }

    /// <summary>
    /// For each cell border key in CellProperties.agvk, clears the target's value. It then stores
    /// fcjy() of the source border when one is present and fcjx() is false, so keys with nothing
    /// copied end up empty on the target.
    /// </summary>
    private static void CopyBorders(ZenbeMex.Tables.Cell source, ZenbeMex.Tables.Cell target)
    {
        foreach (int key in CellProperties.agvk.Values)
        {
            target.fisv().Remove(key);
            ZenbeMex.Border border = source.fisv()[key] as ZenbeMex.Border;

            if (border != null && !border.fcjx())
                target.fisv().SetValue(key, border.fcjy());
        }
    }

    /// <summary>
    /// Copies side borders from the first cell of a horizontal merge to a later cell. isLast holds
    /// when the target is the final one of cellCount cells: source at index 2, target at 4 and
    /// cellCount 3 give 4 − 2 + 1 = 3. Top never comes from the source, and Bottom comes from it
    /// only for the last cell. Otherwise topBorder or bottomBorder is copied through fcjh when it
    /// is visible and fckc() is false.
    /// </summary>
    private static void CopyMergedBorders(ZenbeMex.Tables.Cell source, ZenbeMex.Tables.Cell target, int cellCount, ZenbeMex.Border topBorder, ZenbeMex.Border bottomBorder, bool useNoneBorder)
    {
        bool isLast = target.fisu() - source.fisu() + 1 == cellCount;

        foreach (ZenbeMex.BorderType borderType in CellProperties.agvk.Keys)
        {
            int key = CellProperties.agvk[borderType];

            target.fisv().Remove(key);

            ZenbeMex.Border border = source.fisv()[key] as ZenbeMex.Border;

            if (border != null)
            {
                if (!border.fcjx() && border.IsVisible && borderType != ZenbeMex.BorderType.Top && (borderType != ZenbeMex.BorderType.Bottom || isLast))
                    target.fisv().SetValue(key, border.fcjy());
                else if (borderType == ZenbeMex.BorderType.Top || borderType == ZenbeMex.BorderType.Bottom)
                {
                    ZenbeMex.Border outerBorder = borderType == ZenbeMex.BorderType.Top ? topBorder : bottomBorder;

                    if (outerBorder != null && !outerBorder.fckc() && outerBorder.IsVisible)
                    {
                        ZenbeMex.Border copy = new ZenbeMex.Border();
                        copy.fcjh(outerBorder);
                        target.fisv().SetValue(key, copy);
                    }
                }
            }
        }

        // Runs only for the last cell and only when the source holds a Border at the bottom key.
        // The loop has already read that value before it is overwritten with fckb() or a new
        // Border, chosen by useNoneBorder.
        if (isLast)
        {
            int bottomKey = CellProperties.agvk[ZenbeMex.BorderType.Bottom];

            if (source.fisv()[bottomKey] is ZenbeMex.Border)
            {
                ZenbeMex.Border replacement = useNoneBorder ? ZenbeMex.Border.fckb() : new ZenbeMex.Border();
                source.fisv().SetValue(bottomKey, replacement);
            }
        }
    }

    /// <summary>
    /// Applies every item of the current context properties to the row; an item that does not
    /// implement IFormatApplier makes the cast throw InvalidCastException.
    /// </summary>
    private void ApplyRowFormatting(ZenbeMex.Tables.Row tableRow)
    {
        foreach (PropertyItem2 item in context.euox())
        {
            ((IFormatApplier)(object)item).cemw(tableRow);
        }
    }

    /// <summary>
    /// Borders are resolved before the context items are applied to CellFormat, and the resolved
    /// set is then handed to ApplyWidth. Orientation runs last because it reads the Orientation the
    /// items have just set.
    /// </summary>
    private void FormatCell(ZenbeMex.Tables.Cell targetCell, int rowIndex, int columnSpan, int widthSpan, int rowSpan, bool isLastRow)
    {
        // With amai(), each side is ranked across cell, row, row style, column, group and table,
        // using the cell's own column index fist(). Otherwise the row's border set, or one built
        // from the context, is written directly.
        BorderSet5 borders = model.amai()
            ? this.ResolveBorders(targetCell.fisv(), targetCell.fist(), rowIndex, columnSpan, rowSpan)
            : this.ResolveBorders(targetCell.fisv());
        this.ApplyDiagonalBorders(targetCell.CellFormat.Borders);

        foreach (PropertyItem2 item in context.euox())
        {
            ((IFormatApplier)(object)item).cemw(targetCell.CellFormat);
        }

        this.ApplyWidth(targetCell, widthSpan, isLastRow, borders);
        this.ApplyPadding(targetCell);
        this.ApplyOrientation(targetCell);
    }

    /// <summary>
    /// Only a VerticalFarEast cell can change. It becomes Upward when the named property is a
    /// function with a matching name whose single argument is an Angle equal to 180 by efpg. A
    /// missing property, a non-function value, two arguments or any other angle leave it unchanged.
    /// </summary>
    private void ApplyOrientation(ZenbeMex.Tables.Cell targetCell)
    {
        if (targetCell.CellFormat.Orientation == ZenbeMex.TextOrientation.VerticalFarEast)
        {
            PropertyItem2 item = context.euox()[StringTable2.Lookup(-2076847148)];
            if (item == null || item.dosx().abbo().cjkm() != ElementKind.Function)
                return;

            FieldContext2 function = (FieldContext2)(object)item.dosx().abbo();

            if (function.bqrj() == StringTable2.Lookup(-2076720565) && function.bqrk().fbjo() == 1 &&
                function.bqrk()[0].cjkm() == ElementKind.Angle && MathUtil.efpg(180d, function.bqrk()[0].ayve()))
                targetCell.CellFormat.Orientation = ZenbeMex.TextOrientation.Upward;
        }
    }

    /// <summary>
    /// Applies the padding property from the first source that has it, in the order row, row style,
    /// column, column group, and ignores the rest. When the table context already has it, nothing
    /// happens here, because FormatCell's loop over the context items has applied it. Column
    /// lookups are skipped when fist() is at or past amag().
    /// </summary>
    private void ApplyPadding(ZenbeMex.Tables.Cell targetCell)
    {
        if (context.euox()[StringTable2.Lookup(-2076939467)] != null)
            return;

        if (currentRow != null)
        {
            IFormatApplier rowValue = (IFormatApplier)(object)currentRow.bata()[StringTable2.Lookup(-2076939467)];

            if (rowValue != null)
            {
                rowValue.cemw(targetCell.CellFormat);
                return;
            }

            if (currentRow.basz() != null)
            {
                IFormatApplier styleValue = (IFormatApplier)(object)currentRow.basz().dztz()[StringTable2.Lookup(-2076939467)];

                if (styleValue != null)
                {
                    styleValue.cemw(targetCell.CellFormat);
                    return;
                }
            }
        }

        if (model.amag() > targetCell.fist())
        {
            StyleContext column = model.alzz(targetCell.fist());
            IFormatApplier columnValue = (IFormatApplier)(object)column.GetSource()[StringTable2.Lookup(-2076939467)];

            if (columnValue != null)
            {
                columnValue.cemw(targetCell.CellFormat);
                return;
            }

            if (column.GetContext() != null)
            {
                IFormatApplier groupValue = (IFormatApplier)(object)column.GetContext().ehbk()[StringTable2.Lookup(-2076939467)];

                if (groupValue != null)
                    groupValue.cemw(targetCell.CellFormat);
            }
        }
    }

    /// <summary>
    /// Gathers the property bags of the columns the cell spans beyond its first, clipped to the
    /// model's column count. A cell at column 1 spanning 3 of 5 columns gives lastColumn min(5, 4)
    /// − 1 = 3 and bags for columns 2 and 3. At column 3 spanning 3 of 4 columns the array is
    /// empty. Cells past the last model column use PropertyBag5.Default2.
    /// </summary>
    private void ApplyWidth(ZenbeMex.Tables.Cell targetCell, int columnSpan, bool isLastRow, BorderSet5 borders)
    {
        PropertyBag5 columnProperties = PropertyBag5.Default2;
        PropertyBag5[] spannedProperties = null;

        if (targetCell.fist() < model.amag())
        {
            columnProperties = model.alzz(targetCell.fist()).GetSource();

            if (columnSpan >= 2)
            {
                int lastColumn = System.Math.Min(model.amag(), targetCell.fist() + columnSpan) - 1;
                spannedProperties = new PropertyBag5[lastColumn - targetCell.fist()];

                for (int i = targetCell.fist() + 1; i <= lastColumn; i++)
                {
                    StyleContext column = model.alzz(i);
                    spannedProperties[i - targetCell.fist() - 1] = column.GetSource();
                }
            }
        }

        TableWidthHelper.ApplyCellPreferredWidth(targetCell.CellFormat, context.euox(), columnProperties, spannedProperties, borders, !useExplicitIndent, model.amai(), isLastRow);

        // For the first row only, diic() of the first cell's resolved set and diid() of the last
        // cell's set are passed to the model.
        if (targetCell.IsFirstCell && targetCell.ParentRow.IsFirstRow)
        {
            model.alzy(borders.diic());
        }

        if (targetCell.IsLastCell && targetCell.ParentRow.IsFirstRow)
        {
            model.alzz(borders.diid());
        }
    }

    /// <summary>
    /// Plain path: uses the current cell's source set when present, otherwise builds one from the
    /// context, and diib writes it into the cell properties with the right-to-left flag.
    /// </summary>
    private BorderSet5 ResolveBorders(CellProperties cellProperties)
    {
        BorderSet5 borders = currentCell.GetSourceRow() != null ? currentCell.GetSourceRow() : BorderSet5.diib(context.euox(), true, borderFactory);
        borders.diib(cellProperties, isRightToLeft);
        return borders;
    }

    /// <summary>
    /// Runs only when borderFactory.copw() is true. Each diagonal is applied only when its spec
    /// HasContent(), so an absent diagonal leaves the cell's existing one untouched.
    /// </summary>
    private void ApplyDiagonalBorders(ZenbeMex.BorderCollection borders)
    {
        if (!borderFactory.copw())
            return;

        BorderSpec4 diagonalDown = borderFactory.copw(context.euox(), ZenbeMex.BorderType.DiagonalDown, false);
        if (diagonalDown.HasContent())
            diagonalDown.ApplyTo(borders[ZenbeMex.BorderType.DiagonalDown]);

        BorderSpec4 diagonalUp = borderFactory.copw(context.euox(), ZenbeMex.BorderType.DiagonalUp, false);
        if (diagonalUp.HasContent())
            diagonalUp.ApplyTo(borders[ZenbeMex.BorderType.DiagonalUp]);
    }

    /// <summary>
    /// Per-side resolution for model cells. A row below 0 marks a spanning row and takes the plain
    /// path. Otherwise agvm() runs on the properties, each side takes GetEffectiveBorder, and under
    /// right-to-left the Left and Right results go to the opposite key. The returned set holds the
    /// visible results, with null for sides that were not visible.
    /// </summary>
    private BorderSet5 ResolveBorders(CellProperties cellProperties, int column, int row, int columnSpan, int rowSpan)
    {
        BorderSet5 result = currentCell.GetSourceRow() != null ? currentCell.GetSourceRow() : BorderSet5.diib(context.euox(), true, borderFactory);

        if (row < 0)
        {
            result.diib(cellProperties, isRightToLeft);
        }
        else
        {
            cellProperties.agvm();

            // The array position of each side fixes its slot in the BorderSet5 built below, so
            // this order must match the order passed to that constructor.
            ZenbeMex.BorderType[] borderTypes =
            {
                ZenbeMex.BorderType.Top,
                ZenbeMex.BorderType.Right,
                ZenbeMex.BorderType.Bottom,
                ZenbeMex.BorderType.Left
            };

            BorderSpec4[] resolved = new BorderSpec4[4];
            int index = 0;

            foreach (ZenbeMex.BorderType borderType in borderTypes)
            {
                BorderSpec4 border = this.GetEffectiveBorder(borderType, column, row, columnSpan, rowSpan);
                ZenbeMex.BorderType targetType = borderType;

                // The side is resolved at its logical position and only the target key is swapped:
                // in a right-to-left table the logical Left border is written to the Right key but
                // stays in the Left slot of the result.
                if (isRightToLeft)
                {
                    if (borderType == ZenbeMex.BorderType.Left)
                        targetType = ZenbeMex.BorderType.Right;
                    else if (borderType == ZenbeMex.BorderType.Right)
                        targetType = ZenbeMex.BorderType.Left;
                }

                if (border.HasVisibleBorder())
                {
                    border.ApplyBorder(cellProperties, GetBorderKey(targetType));
                    resolved[index] = border;
                }
                else if (!borderFactory.copw())
                {
                    bool isVertical = targetType == ZenbeMex.BorderType.Left || targetType == ZenbeMex.BorderType.Right;
                    bool isHorizontal = targetType == ZenbeMex.BorderType.Top || targetType == ZenbeMex.BorderType.Bottom;

                    // Applies when copw() is false and no visible border won: fckb() is written on
                    // an inner side whose orientation's inside table border has content. Outer
                    // sides are skipped: Left at column 0, Right at batb() − 1, Top at row 0 and
                    // Bottom at the last model row. With only horizontals set, a cell at row 2,
                    // column 0 of a 4-row table gets fckb() on Top and Bottom only.
                    if ((isVertical && verticalBorder.HasContent() || isHorizontal && horizontalBorder.HasContent()) &&
                        (column != 0 || targetType != ZenbeMex.BorderType.Left) &&
                        (column != currentRow.batb() - 1 || targetType != ZenbeMex.BorderType.Right) &&
                        (row != 0 || targetType != ZenbeMex.BorderType.Top) &&
                        (row != model.amaa() - 1 || targetType != ZenbeMex.BorderType.Bottom))
                    {
                        cellProperties.SetValue(GetBorderKey(targetType), ZenbeMex.Border.fckb());
                    }
                }

                index++;
            }

            result = new BorderSet5(resolved[0], resolved[1], resolved[2], resolved[3]);
        }

        return result;
    }

    /// <summary>
    /// Empty when there is no current cell or it has no source set, which lets GetEffectiveBorder
    /// fall through to the other candidates.
    /// </summary>
    private BorderSpec4 GetCellBorder(ZenbeMex.BorderType borderType)
    {
        if (currentCell == null || currentCell.GetSourceRow() == null)
            return BorderSpec4.GetEmpty();

        return currentCell.GetSourceRow()[borderType];
    }

    /// <summary>
    /// Row borders count on the left only at column 0 and on the right only where the cell ends the
    /// row. In a 4-cell row, a cell at column 2 spanning 2 gets the right border because 2 + 2 = 4.
    /// Top and Bottom come from the row for every cell.
    /// </summary>
    private BorderSpec4 GetRowBorder(ZenbeMex.BorderType borderType, int column, int columnSpan)
    {
        if (currentRow == null ||
            (borderType == ZenbeMex.BorderType.Left && column != 0 ||
             borderType == ZenbeMex.BorderType.Right && column + columnSpan != currentRow.batb()))
            return BorderSpec4.GetEmpty();

        return currentRow.basy()[borderType];
    }

    /// <summary>
    /// Applies the row style's border only on the outside of a run of consecutive rows sharing the
    /// same style object. With rows 0–2 in style A and row 3 in style B, row 2 gets A's bottom and
    /// row 3 gets B's top, while row 1 gets neither. Any side other than the four throws
    /// InvalidOperationException.
    /// </summary>
    private BorderSpec4 GetRowStyleBorder(ZenbeMex.BorderType borderType, int column, int row, int columnSpan)
    {
        if (model == null || currentRow == null || currentRow.basz() == null)
            return BorderSpec4.GetEmpty();

        bool isOuter;

        switch (borderType)
        {
            case ZenbeMex.BorderType.Top:
                isOuter = row == 0 || model[row - 1].basz() != currentRow.basz();
                break;
            case ZenbeMex.BorderType.Right:
                isOuter = column + columnSpan == currentRow.batb();
                break;
            case ZenbeMex.BorderType.Bottom:
                isOuter = row == model.amaa() - 1 || model[row + 1].basz() != currentRow.basz();
                break;
            case ZenbeMex.BorderType.Left:
                isOuter = column == 0;
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076236791));
        }

        if (!isOuter)
            return BorderSpec4.GetEmpty();

        return currentRow.basz().dztx()[borderType];
    }

    /// <summary>
    /// Column borders apply to Left and Right in every row, but to Top only in row 0 and Bottom
    /// only in the last model row; the result is empty for columns at or past amag().
    /// </summary>
    private BorderSpec4 GetColumnBorder(ZenbeMex.BorderType borderType, int column, int row)
    {
        if (model == null || column >= model.amag() ||
            (borderType == ZenbeMex.BorderType.Top && row != 0 ||
             borderType == ZenbeMex.BorderType.Bottom && row != model.amaa() - 1))
            return BorderSpec4.GetEmpty();

        return model.alzz(column).GetResolvedLayout()[borderType];
    }

    /// <summary>
    /// Group borders apply only at the group's outer edges: top in row 0, bottom in the last row,
    /// and left or right only where the neighbouring column belongs to a different group, as the
    /// two helpers below decide.
    /// </summary>
    private BorderSpec4 GetColumnGroupBorder(ZenbeMex.BorderType borderType, int column, int row)
    {
        if (model == null || model.amag() <= column)
            return BorderSpec4.GetEmpty();

        switch (borderType)
        {
            case ZenbeMex.BorderType.Top:
                if (row != 0)
                    return BorderSpec4.GetEmpty();
                return model.alzz(column).GetContext().ehbj().diie();
            case ZenbeMex.BorderType.Right:
                return this.GetGroupRightBorder(column);
            case ZenbeMex.BorderType.Bottom:
                if (row != model.amaa() - 1)
                    return BorderSpec4.GetEmpty();
                return model.alzz(column).GetContext().ehbj().diif();
            case ZenbeMex.BorderType.Left:
                return this.GetGroupLeftBorder(column);
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076236791));
        }
    }

    /// <summary>
    /// Compares groups by reference with the next column. When the next column is past the row's
    /// cell count or amag(), nextGroup is null and the group's right border applies. With columns
    /// 0–1 in group G and column 2 in H, column 1 gets G's right border and column 0 none.
    /// </summary>
    private BorderSpec4 GetGroupRightBorder(int column)
    {
        CellGroup group = model.alzz(column).GetContext();
        int nextColumn = column + 1;

        CellGroup nextGroup = nextColumn < currentRow.batb() && nextColumn < model.amag() ? model.alzz(nextColumn).GetContext() : null;
        if (nextGroup == group)
            return BorderSpec4.GetEmpty();

        return group.ehbj().diid();
    }

    /// <summary>
    /// Same test toward the previous column; at column 0 the group is compared with null.
    /// </summary>
    private BorderSpec4 GetGroupLeftBorder(int column)
    {
        CellGroup group = model.alzz(column).GetContext();

        CellGroup previousGroup = column > 0 ? model.alzz(column - 1).GetContext() : null;
        if (previousGroup == group)
            return BorderSpec4.GetEmpty();

        return group.ehbj().diic();
    }

    /// <summary>
    /// Table borders apply only on outer sides, and Bottom accounts for row span. In a 5-row table,
    /// a cell starting at row 3 with rowSpan 2 reaches 3 + 2 = 5 and gets the table's bottom
    /// border. Right uses the row's batb() count.
    /// </summary>
    private BorderSpec4 GetTableBorder(ZenbeMex.BorderType borderType, int column, int row, int columnSpan, int rowSpan)
    {
        if (model == null)
            return BorderSpec4.GetEmpty();

        bool isOuter;

        switch (borderType)
        {
            case ZenbeMex.BorderType.Top:
                isOuter = row == 0;
                break;
            case ZenbeMex.BorderType.Right:
                isOuter = column + columnSpan == currentRow.batb();
                break;
            case ZenbeMex.BorderType.Bottom:
                isOuter = row + rowSpan == model.amaa();
                break;
            case ZenbeMex.BorderType.Left:
                isOuter = column == 0;
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076236791));
        }

        if (!isOuter)
            return BorderSpec4.GetEmpty();

        return model.amah()[borderType];
    }

    /// <summary>
    /// Writes the model's amah() border set into body rows only. With 10 rows, 2 header and 1
    /// footer, rows 2 through 8 receive it.
    /// </summary>
    private void ApplyTableBorders(ZenbeMex.Tables.Table destinationTable, int headerRowCount, int footerRowCount)
    {
        int lastRow = destinationTable.Rows.Count - footerRowCount - 1;

        for (int i = headerRowCount; i <= lastRow; i++)
        {
            TableProperties rowProperties = destinationTable.Rows[i].fiuj();
            model.amah().diib(rowProperties, isRightToLeft);
        }
    }

    /// <summary>
    /// Clears the top only when there are no header rows and the bottom only when there are no
    /// footer rows. Left and right are checked on every model row, the right at the row's last cell
    /// batc() − 1. The keys passed match those GetBorderKey returns for each side.
    /// </summary>
    private void RemoveOuterBorders(bool includeTop, bool includeBottom)
    {
        if (includeTop)
            this.ClearRowBorders(ZenbeMex.BorderType.Top, 3110, 0);

        if (includeBottom)
            this.ClearRowBorders(ZenbeMex.BorderType.Bottom, 3130, model.amaa() - 1);

        for (int i = 0; i < model.amaa(); i++)
        {
            this.ClearEdgeCellBorder(ZenbeMex.BorderType.Left, 3120, i, 0);
            this.ClearEdgeCellBorder(ZenbeMex.BorderType.Right, 3140, i, model[i].batc() - 1);
        }
    }

    /// <summary>
    /// Sets the currentRow and currentCell cursor first because GetEffectiveBorder reads it, and
    /// clears both before returning.
    /// </summary>
    private void ClearEdgeCellBorder(ZenbeMex.BorderType borderType, int key, int row, int column)
    {
        currentRow = model[row];
        currentCell = currentRow[column];

        // True only when the table's own side border won the ranking, since GetEffectiveBorder
        // returns the winning candidate object; borders that came from the cell, row, style,
        // column or group are kept.
        if (ReferenceEquals(this.GetEffectiveBorder(borderType, column, row, currentCell.GetColSpan(), currentCell.GetRowSpan()), model.amah()[borderType]))
        {
            ZenbeMex.Tables.Cell cell = currentCell.GetCell();
            cell.fisv().Remove(key);

            int index = column;

            // Walks left over cells merged as Previous to the start of the horizontal merge, then
            // forward, removing the key from each cell until an unmerged one. For a cell that is
            // not merged, both loops stop at once.
            for (; index >= 0; index--)
            {
                cell = currentRow[index].GetCell();
                if (cell.fisv().agvr() != ZenbeMex.Tables.CellMerge.Previous)
                    break;
            }

            for (; index < currentRow.batc(); index++)
            {
                cell = currentRow[index].GetCell();
                if (cell.fisv().agvr() == ZenbeMex.Tables.CellMerge.None)
                    break;

                cell.fisv().Remove(key);
            }
        }

        currentRow = null;
        currentCell = null;
    }

    /// <summary>
    /// Same check for the top or bottom edge, walking the vertical merge given by agvs() up and
    /// down the column instead. currentRow and currentCell stay set to the last row and cell
    /// examined when it returns.
    /// </summary>
    private void ClearRowBorders(ZenbeMex.BorderType borderType, int key, int row)
    {
        currentRow = model[row];

        for (int column = 0; column < currentRow.batc(); column++)
        {
            currentCell = currentRow[column];

            if (ReferenceEquals(this.GetEffectiveBorder(borderType, column, row, currentCell.GetColSpan(), currentCell.GetRowSpan()), model.amah()[borderType]))
            {
                ZenbeMex.Tables.Cell cell = currentCell.GetCell();
                cell.fisv().Remove(key);

                int index = row;

                for (; index >= 0; index--)
                {
                    cell = model[index][column].GetCell();
                    if (cell.fisv().agvs() != ZenbeMex.Tables.CellMerge.Previous)
                        break;
                }

                for (; index < model.amaa(); index++)
                {
                    cell = model[index][column].GetCell();
                    if (cell.fisv().agvs() == ZenbeMex.Tables.CellMerge.None)
                        break;

                    cell.fisv().Remove(key);
                }
            }
        }
    }

    /// <summary>
    /// A cell border that IsFromDocument() wins outright. Otherwise the candidates are ranked with
    /// CompareTo in the order row, row style, column, column group, table. A candidate replaces the
    /// current winner only when strictly greater, so on a tie the earlier source, starting with the
    /// cell, is kept.
    /// </summary>
    private BorderSpec4 GetEffectiveBorder(ZenbeMex.BorderType borderType, int column, int row, int columnSpan, int rowSpan)
    {
        BorderSpec4 cellBorder = this.GetCellBorder(borderType);
        if (cellBorder.IsFromDocument())
            return cellBorder;

        BorderSpec4[] candidates =
        {
            this.GetRowBorder(borderType, column, columnSpan),
            this.GetRowStyleBorder(borderType, column, row, columnSpan),
            this.GetColumnBorder(borderType, column, row),
            this.GetColumnGroupBorder(borderType, column, row),
            this.GetTableBorder(borderType, column, row, columnSpan, rowSpan)
        };

        BorderSpec4 result = cellBorder;

        for (int i = 0; i < candidates.Length; i++)
        {
            if (result.CompareTo(candidates[i]) < 0)
                result = candidates[i];
        }

        return result;
    }

    /// <summary>
    /// When fiwb() holds, the first row gets four values from eupc() converted by dprs: left and
    /// right clamped at 0 under 4210 and 4270, top and bottom unclamped under 4220 and 4280. With
    /// no first row nothing is set. Otherwise a left indent is computed and written only when efpg
    /// says it differs.
    /// </summary>
    private void ApplyIndent(ZenbeMex.Tables.Table destinationTable)
    {
        double indent;
        CellProperties firstCellProperties;

        if (destinationTable.fiwb())
        {
            if (destinationTable.FirstRow != null)
            {
                TableProperties rowProperties = destinationTable.FirstRow.fiuj();

                int left = System.Math.Max(UnitConverter.dprs(context.eupc().bbph().ahfh()), 0);
                rowProperties.SetValue(4210, left);

                int right = System.Math.Max(UnitConverter.dprs(context.eupc().bbpi().ahfh()), 0);
                rowProperties.SetValue(4270, right);

                int top = UnitConverter.dprs(context.eupc().bbpj().ahfh());
                rowProperties.SetValue(4220, top);

                int bottom = UnitConverter.dprs(context.eupc().bbpk().ahfh());
                rowProperties.SetValue(4280, bottom);
                return;
            }
        }
        else
        {
            // With useExplicitIndent the indent comes from one of two named context properties
            // picked by Bidi, and is 0 when that property is missing; otherwise it is eupc()'s
            // bbpi() for Bidi tables or bbph() for others.
            if (useExplicitIndent)
            {
                indent = destinationTable.Bidi
                    ? GetLength(context.euox(), StringTable2.Lookup(-2076441900))
                    : GetLength(context.euox(), StringTable2.Lookup(-2076441935));
            }
            else
            {
                indent = destinationTable.Bidi ? context.eupc().bbpi().ahfh() : context.eupc().bbph().ahfh();
            }

            // Only when figw() is below 15, fivw() is false, a first row exists and the indent is
            // not explicit are the first cell's converted agwc() and half its agwg() line width
            // added. For example, 10 plus a converted 5 plus a line width of 1 gives 15.5.
            if ((int)builder.Document.CompatibilityOptions.figw() < 15 && !destinationTable.fivw() &&
                destinationTable.FirstRow != null && !useExplicitIndent)
            {
                firstCellProperties = destinationTable.FirstRow.FirstCell.fisv();
                indent += UnitConverter.dprt(firstCellProperties.agwc());

                if (firstCellProperties.agwg() != null && firstCellProperties.agwg().LineStyle != ZenbeMex.LineStyle.None)
                {
                    indent += firstCellProperties.agwg().LineWidth / 2d;
                }
            }

            if (!MathUtil.efpg(destinationTable.LeftIndent, indent))
            {
                destinationTable.LeftIndent = indent;
            }
        }
    }

    /// <summary>
    /// Maps the four sides to the cell border keys used by ResolveBorders. RemoveOuterBorders
    /// passes the same numbers literally, so both must change together. Any other side throws
    /// InvalidOperationException.
    /// </summary>
    private static int GetBorderKey(ZenbeMex.BorderType borderType)
    {
        switch (borderType)
        {
            case ZenbeMex.BorderType.Top:
                return 3110;
            case ZenbeMex.BorderType.Right:
                return 3140;
            case ZenbeMex.BorderType.Bottom:
                return 3130;
            case ZenbeMex.BorderType.Left:
                return 3120;
        }

        throw new System.InvalidOperationException(StringTable2.Lookup(-2076236745));
    }

    /// <summary>
    /// Gives 0 when the property is absent, otherwise the value converted by
    /// FontSizeCalculator.bkhp.
    /// </summary>
    private static double GetLength(PropertyBag5 properties, string name)
    {
        ValueKind3 value = GetStyleValue(properties, name);
        return value == null ? 0d : FontSizeCalculator.bkhp(value);
    }

    /// <summary>
    /// Gives null when the bag has no item under name, otherwise the item's dosx().abbo() value.
    /// </summary>
    protected static ValueKind3 GetStyleValue(PropertyBag5 properties, string name)
    {
        PropertyItem2 item = properties[name];
        if (item == null)
        {
            return null;
        }

        return item.dosx().abbo();
    }
}
