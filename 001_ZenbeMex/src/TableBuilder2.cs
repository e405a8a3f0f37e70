/// <summary>
/// Builds a document table from a srm layout whose LayoutState2 items each cover a rectangle of
/// grid slots. Items set rows through ColumnStart and ColumnSpan and columns through RowStart and
/// RowSpan. BuildTable sizes the grid and records the first item that covers each slot. It then
/// computes column widths and emits one Row per grid row, each holding cells that start an item,
/// continue a vertical merge, or fill an empty slot. AddCell sets each cell's width, span, merge,
/// borders, shading and content, the last through krh. ApplyTableFormatting then sets padding,
/// borders, alignment and any floating position.
/// </summary>
internal sealed class TableBuilder2
{
    private readonly ZenbeMex.Document document;
    private readonly Settings2 settings;
    private readonly krh contentBuilder;
    internal TableBuilder2(ZenbeMex.Document document, Settings2 settings, krh contentBuilder)
    {
        this.document = document;
        this.settings = settings;
        this.contentBuilder = contentBuilder;
    }
    /// <summary>
    /// Border widths in millimetres, indexed by a line's aunf value; ToLineWidth clamps the index
    /// to the range 0 to 15.
    /// </summary>
    private static readonly double[] LineWidthsMm = new double[] { 0.1, 0.12, 0.15, 0.2, 0.25, 0.3, 0.4, 0.5, 0.6, 0.7, 1d, 1.5, 2d, 3d, 4d, 5d };
    internal ZenbeMex.Tables.Table BuildTable(srm layout, ZenbeMex.ParagraphAlignment alignment)
    {
        // The layout's own counts act as minimums that items can only enlarge. For example, ebcj =
        // 2 and an item at ColumnStart 2 with ColumnSpan 2 give 4 rows.
        int rowCount = layout.ebcj;
        int columnCount = layout.ebck;
        foreach (LayoutState2 item in layout.ebcs)
        {
            rowCount = System.Math.Max(rowCount, item.ColumnStart + item.ColumnSpan);
            columnCount = System.Math.Max(columnCount, item.RowStart + item.RowSpan);
        }
        // A layout with no rows, no columns or no items produces no table, and callers receive
        // null.
        if (rowCount == 0 || columnCount == 0 || layout.ebcs.Count == 0)
        {
            return null;
        }
        LayoutState2[,] grid = new LayoutState2[rowCount, columnCount];
        foreach (LayoutState2 item in layout.ebcs)
        {
            for (int gridRow = item.ColumnStart; gridRow < item.ColumnStart + item.ColumnSpan; gridRow++)
            {
                for (int gridColumn = item.RowStart; gridColumn < item.RowStart + item.RowSpan; gridColumn++)
                {
                    // Where items overlap, the one listed first in ebcs keeps the slot, and later
                    // items are not placed there.
                    if (grid[gridRow, gridColumn] == null)
                    {
                        grid[gridRow, gridColumn] = item;
                    }
                }
            }
        }
        int[] columnWidths = ComputeColumnWidths(layout, columnCount);
        ZenbeMex.Tables.Table table = new ZenbeMex.Tables.Table(document);
        IndexList widths = new IndexList();
        foreach (int columnWidth in columnWidths)
        {
            widths.djhr(columnWidth);
        }
        // The widths list is stored under key 5103 of the table's formatting before any rows
        // exist.
        table.fjdc().eekw(5103, widths);
        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
        {
            ZenbeMex.Tables.Row row = new ZenbeMex.Tables.Row((ZenbeMex.DocumentBase)document);
            table.AppendChild<ZenbeMex.Tables.Row>(row);
            // Row height is the largest RowEnd among items that start on this row and span only
            // this row. Items spanning several rows affect no height, and 0 leaves the height rule
            // untouched.
            int height = 0;
            foreach (LayoutState2 rowItem in layout.ebcs)
            {
                if (rowItem.ColumnStart == rowIndex && rowItem.ColumnSpan == 1)
                {
                    height = System.Math.Max(height, rowItem.RowEnd);
                }
            }
            if (height > 0)
            {
                row.RowFormat.HeightRule = ZenbeMex.HeightRule.AtLeast;
                row.RowFormat.Height = agw.aclp(height);
            }
            int column = 0;
            while (column < columnCount)
            {
                LayoutState2 cellItem = grid[rowIndex, column];
                // A slot with no item, or whose item begins in another column, gets a blank
                // one-column cell, so every grid column still receives a cell.
                if (cellItem == null || cellItem.RowStart != column)
                {
                    this.AddCell(row, (LayoutState2)null, columnWidths[column], 1, ZenbeMex.Tables.CellMerge.None);
                    column++;
                }
                else
                {
                    // The span is clipped to the columns left; for example, RowSpan 3 starting at
                    // column 4 of 5 gives span 1. The cell's width is the sum of the widths of the
                    // columns it spans.
                    int span = System.Math.Min(cellItem.RowSpan, columnCount - column);
                    int spanWidth = 0;
                    for (int spanned = column; spanned < column + span; spanned++)
                    {
                        spanWidth += columnWidths[spanned];
                    }
                    // The item's first row gets its content and, if the item spans several rows,
                    // starts a vertical merge. Lower rows get empty cells merged with the cell
                    // above.
                    if (cellItem.ColumnStart == rowIndex)
                    {
                        this.AddCell(row, cellItem, spanWidth, span, cellItem.ColumnSpan > 1 ? ZenbeMex.Tables.CellMerge.First : ZenbeMex.Tables.CellMerge.None);
                    }
                    else
                    {
                        this.AddCell(row, (LayoutState2)null, spanWidth, span, ZenbeMex.Tables.CellMerge.Previous);
                    }
                    column += span;
                }
            }
        }
        this.ApplyTableFormatting(table, layout, alignment);
        return table;
    }
    private void AddCell(ZenbeMex.Tables.Row row, LayoutState2 item, int width, int span, ZenbeMex.Tables.CellMerge verticalMerge)
    {
        ZenbeMex.Tables.Cell cell = new ZenbeMex.Tables.Cell((ZenbeMex.DocumentBase)document);
        row.AppendChild<ZenbeMex.Tables.Cell>(cell);
        cell.CellFormat.Width = agw.acln(width);
        if (span > 1)
        {
            cell.fizu().dlwj(span);
        }
        if (verticalMerge != ZenbeMex.Tables.CellMerge.None)
        {
            cell.CellFormat.VerticalMerge = verticalMerge;
        }
        if (item != null)
        {
            // Borders and shading are looked up through item.ColumnCount, and a null result leaves
            // them as they are.
            kpy cellBorders = settings.bitn(item.ColumnCount);
            if (cellBorders != null)
            {
                ZenbeMex.BorderCollection borders = cell.CellFormat.Borders;
                ApplyBorder(borders[ZenbeMex.BorderType.Top], cellBorders.ckho);
                ApplyBorder(borders[ZenbeMex.BorderType.Left], cellBorders.ckhm);
                ApplyBorder(borders[ZenbeMex.BorderType.Bottom], cellBorders.ckhp);
                ApplyBorder(borders[ZenbeMex.BorderType.Right], cellBorders.ckhn);
                // Both diagonals use the ckhq line, and each is drawn only when ckhu() or ckht()
                // holds. Otherwise null is passed, and ApplyBorder turns null into LineStyle.None.
                ApplyBorder(borders[ZenbeMex.BorderType.DiagonalDown], cellBorders.ckhu() ? cellBorders.ckhq : null);
                ApplyBorder(borders[ZenbeMex.BorderType.DiagonalUp], cellBorders.ckht() ? cellBorders.ckhq : null);
                if (cellBorders.ckhs)
                {
                    cell.CellFormat.Shading.BackgroundPatternColor = agw.acln(cellBorders.ckhr);
                }
            }
            // RowCount 1 centres the content vertically and 2 puts it at the bottom; any other
            // value keeps the default.
            if (item.RowCount == 1)
            {
                cell.CellFormat.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Center;
            }
            else if (item.RowCount == 2)
            {
                cell.CellFormat.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Bottom;
            }
            contentBuilder.ckpl((ZenbeMex.CompositeNode)cell, item.Items);
        }
        // A blank paragraph is appended to a cell whose last child is not a paragraph, including
        // an empty cell, so every cell built here ends with one.
        if (!(cell.LastChild is ZenbeMex.Paragraph))
        {
            cell.AppendChild<ZenbeMex.Paragraph>(new ZenbeMex.Paragraph((ZenbeMex.DocumentBase)document));
        }
    }
    private void ApplyTableFormatting(ZenbeMex.Tables.Table table, srm layout, ZenbeMex.ParagraphAlignment alignment)
    {
        table.AllowAutoFit = false;
        table.TopPadding = agw.aclp(layout.ebco);
        table.LeftPadding = agw.aclp(layout.ebcm);
        table.BottomPadding = agw.aclp(layout.ebcp);
        table.RightPadding = agw.aclp(layout.ebcn);
        kpy tableBorders = settings.bitn(layout.ebcq);
        if (tableBorders != null)
        {
            SetTableBorder(table, ZenbeMex.BorderType.Top, tableBorders.ckho);
            SetTableBorder(table, ZenbeMex.BorderType.Left, tableBorders.ckhm);
            SetTableBorder(table, ZenbeMex.BorderType.Bottom, tableBorders.ckhp);
            SetTableBorder(table, ZenbeMex.BorderType.Right, tableBorders.ckhn);
        }
        bvd position = layout.ebcr;
        // With no position, or when amlz() holds, only the paragraph alignment counts: Center and
        // Right carry over, anything else leaves the alignment unchanged, and no indent or
        // wrapping is set.
        if (position == null || position.amlz())
        {
            if (alignment == ZenbeMex.ParagraphAlignment.Center)
            {
                table.Alignment = ZenbeMex.Tables.TableAlignment.Center;
                return;
            }
            if (alignment == ZenbeMex.ParagraphAlignment.Right)
            {
                table.Alignment = ZenbeMex.Tables.TableAlignment.Right;
            }
            return;
        }
        // When ammf() is false, only a non-zero amlr is used, as the left indent. When it is true,
        // the table wraps text and gets distances, anchors and absolute offsets.
        if (!position.ammf())
        {
            if (position.amlr != 0)
            {
                table.LeftIndent = agw.aclp(position.amlr);
            }
        }
        else
        {
            table.TextWrapping = ZenbeMex.Tables.TextWrapping.Around;
            table.DistanceLeft = agw.aclp(position.amlv);
            table.DistanceRight = agw.aclp(position.amlw);
            table.DistanceTop = agw.aclp(position.amlx);
            table.DistanceBottom = agw.aclp(position.amly);
            table.HorizontalAnchor = ToHorizontalPosition(position.ammc());
            table.VerticalAnchor = ToVerticalPosition(position.amma());
            // If the first conversion gives c, the offset becomes agw.acln(c - 1). If c is 0 it is
            // replaced by 1, so the offset is agw.acln(0).
            table.AbsoluteHorizontalDistance = agw.acln(ToNonZeroUnits(position.amlr) - 1);
            table.AbsoluteVerticalDistance = agw.acln(ToNonZeroUnits(position.amlq) - 1);
        }
        // Here ammd() 1 and 2 choose Center and Right, and any other value sets Left. The
        // unpositioned branch above, by contrast, leaves the alignment alone.
        if (position.ammd() == 1)
        {
            table.Alignment = ZenbeMex.Tables.TableAlignment.Center;
            return;
        }
        if (position.ammd() == 2)
        {
            table.Alignment = ZenbeMex.Tables.TableAlignment.Right;
            return;
        }
        table.Alignment = ZenbeMex.Tables.TableAlignment.Left;
    }
    private static int ToNonZeroUnits(int value)
    {
        int converted = agw.acln((long)value);
        if (converted != 0)
        {
            return converted;
        }
        return 1;
    }
    private static ZenbeMex.Drawing.RelativeHorizontalPosition ToHorizontalPosition(int value)
    {
        switch (value)
        {
        case 0:
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
        case 1:
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Margin;
        default:
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Column;
        }
    }
    private static ZenbeMex.Drawing.RelativeVerticalPosition ToVerticalPosition(int value)
    {
        switch (value)
        {
        case 0:
            return ZenbeMex.Drawing.RelativeVerticalPosition.Page;
        case 1:
            return ZenbeMex.Drawing.RelativeVerticalPosition.Margin;
        default:
            return ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph;
        }
    }
    /// <summary>
    /// Single-column items set widths first, with the largest ColumnEnd winning. Each multi-column
    /// item then shares what remains of its ColumnEnd evenly among its columns that are still zero.
    /// </summary>
    private static int[] ComputeColumnWidths(srm layout, int columnCount)
    {
        long[] widths = new long[columnCount];
        foreach (LayoutState2 item in layout.ebcs)
        {
            if (item.RowSpan == 1 && item.RowStart < columnCount)
            {
                widths[item.RowStart] = System.Math.Max(widths[item.RowStart], (long)item.ColumnEnd);
            }
        }
        foreach (LayoutState2 item in layout.ebcs)
        {
            if (item.RowSpan > 1)
            {
                int end = System.Math.Min(columnCount, item.RowStart + item.RowSpan);
                long knownWidth = 0L;
                int unknownCount = 0;
                for (int column = item.RowStart; column < end; column++)
                {
                    if (widths[column] > 0L)
                    {
                        knownWidth += widths[column];
                    }
                    else
                    {
                        unknownCount++;
                    }
                }
                if (unknownCount != 0)
                {
                    // For example, ColumnEnd 3000 over three columns, one of them already 1000,
                    // leaves 2000 and gives 1000 to each of the other two. Integer division drops
                    // any remainder, and a negative remainder is raised to 0.
                    long share = System.Math.Max(0L, (item.ColumnEnd - knownWidth) / unknownCount);
                    for (int column = item.RowStart; column < end; column++)
                    {
                        if (widths[column] == 0L)
                        {
                            // Columns filled here count as known for later multi-column items, so
                            // the order of items in ebcs changes the result.
                            widths[column] = share;
                        }
                    }
                }
            }
        }
        int[] result = new int[columnCount];
        for (int column = 0; column < columnCount; column++)
        {
            // Columns still at 0 are given 7200 before conversion, and every converted width is at
            // least 50.
            result[column] = System.Math.Max(agw.acln(widths[column] > 0L ? widths[column] : 7200L), 50);
        }
        return result;
    }
    private static void SetTableBorder(ZenbeMex.Tables.Table table, ZenbeMex.BorderType type, dss line)
    {
        // A None style clears the border with zero width and an empty color; any other style has
        // its width and color converted.
        ZenbeMex.LineStyle style = ToLineStyle(line.aune);
        if (style == ZenbeMex.LineStyle.None)
        {
            table.SetBorder(type, ZenbeMex.LineStyle.None, 0d, System.Drawing.Color.Empty, false);
            return;
        }
        table.SetBorder(type, style, ToLineWidth(line.aunf), agw.acln(line.aung), false);
    }
    private static void ApplyBorder(ZenbeMex.Border border, dss line)
    {
        // A null line counts as no border, and width and color are set only for visible styles.
        ZenbeMex.LineStyle style = line != null ? ToLineStyle(line.aune) : ZenbeMex.LineStyle.None;
        border.LineStyle = style;
        if (style == ZenbeMex.LineStyle.None)
        {
            return;
        }
        border.LineWidth = ToLineWidth(line.aunf);
        border.Color = agw.acln(line.aung);
    }
    private static double ToLineWidth(int index)
    {
        // The width in millimetres is converted to points (divided by 25.4, times 72) and
        // truncated to whole eighths of a point, then clamped to between 2 and 96 eighths. For
        // example, index 4 is 0.25 mm, about 0.709 pt or 5.67 eighths, which gives 5 and so 0.625
        // pt. Index 15 is 5 mm, or 113 eighths, which is clamped to 12 pt.
        return System.Math.Min(System.Math.Max((int)(LineWidthsMm[System.Math.Min(System.Math.Max(index, 0), LineWidthsMm.Length - 1)] / 25.4 * 72d * 8d), 2), 96) / 8d;
    }
    /// <summary>
    /// Unlisted values, including 1, map to Single. The pairs 3 and 7, 14 and 16, and 15 and 17
    /// each share a style.
    /// </summary>
    internal static ZenbeMex.LineStyle ToLineStyle(int value)
    {
        switch (value)
        {
        case 0:
            return ZenbeMex.LineStyle.None;
        case 2:
            return ZenbeMex.LineStyle.DashLargeGap;
        case 3:
        case 7:
            return ZenbeMex.LineStyle.Dot;
        case 4:
            return ZenbeMex.LineStyle.DotDash;
        case 5:
            return ZenbeMex.LineStyle.DotDotDash;
        case 6:
            return ZenbeMex.LineStyle.DashSmallGap;
        case 8:
            return ZenbeMex.LineStyle.Double;
        case 9:
            return ZenbeMex.LineStyle.ThickThinSmallGap;
        case 10:
            return ZenbeMex.LineStyle.ThinThickSmallGap;
        case 11:
            return ZenbeMex.LineStyle.ThinThickThinSmallGap;
        case 12:
            return ZenbeMex.LineStyle.Wave;
        case 13:
            return ZenbeMex.LineStyle.DoubleWave;
        case 14:
        case 16:
            return ZenbeMex.LineStyle.Emboss3D;
        case 15:
        case 17:
            return ZenbeMex.LineStyle.Engrave3D;
        default:
            return ZenbeMex.LineStyle.Single;
        }
    }
}
