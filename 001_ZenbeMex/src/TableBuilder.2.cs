/// <summary>
/// Builds a document table from a RenderState2 description. Cells with row and column indices and
/// spans are placed into a grid, column widths are derived, and rows of cells are then appended
/// with widths, horizontal spans, vertical merges, borders, shading, vertical alignment and
/// converted content. Where cells overlap, the cell earlier in state.Cells keeps the grid slot.
/// ApplyTableFormat finishes with padding, outer borders and either inline alignment taken from the
/// paragraph, or indented or floating placement. Line style and width codes are mapped through a
/// switch and a fixed millimetre table.
/// </summary>
internal sealed class TableBuilder {
    private readonly ZenbeMex.Document document;
    private readonly ElementLists elementLists;
    private readonly DocumentConverter converter;
    internal TableBuilder(ZenbeMex.Document document, ElementLists elementLists, DocumentConverter converter) {
        this.document = document;
        this.elementLists = elementLists;
        this.converter = converter;
    }
    /// <summary>
    /// Widths in millimetres, indexed by a border's WidthIndex through ToLineWidth.
    /// </summary>
    private static readonly double[] LineWidthsMm = new double[]{0.1, 0.12, 0.15, 0.2, 0.25, 0.3, 0.4, 0.5, 0.6, 0.7, 1d, 1.5, 2d, 3d, 4d, 5d};
    internal ZenbeMex.Tables.Table BuildTable(RenderState2 state, ZenbeMex.ParagraphAlignment alignment) {
        int column, columnCount, rowIndex;
        ZenbeMex.Tables.Row row;
        CellProperties2 cell;
        int rowCount = state.RowCount;
        columnCount = state.ColumnCount;
        int gridRow, gridColumn;
        foreach (CellProperties2 item in state.Cells) {
            // The declared counts grow to cover every cell's span. For example, RowCount 2 with a
            // cell at row 1 and RowSpan 3 gives four rows.
            rowCount = System.Math.Max(rowCount, item.RowIndex + item.RowSpan);
            columnCount = System.Math.Max(columnCount, item.ColumnIndex + item.ColumnSpan);
        }
        // Returns null instead of an empty table when there are no rows, no columns or no cells.
        if (rowCount == 0 || columnCount == 0 || state.Cells.Count == 0) {
            return null;
        }
        ZenbeMex.Tables.Table table;
        int height, span, width, spanColumn;
        CellProperties2[,] grid = new CellProperties2[rowCount, columnCount];
        foreach (CellProperties2 item in state.Cells) {
            for (gridRow = item.RowIndex; gridRow < item.RowIndex + item.RowSpan; gridRow++) {
                for (gridColumn = item.ColumnIndex; gridColumn < item.ColumnIndex + item.ColumnSpan; gridColumn++) {
                    // The first writer wins, so a later overlapping cell never replaces an earlier
                    // one.
                    if (grid[gridRow, gridColumn] == null) {
                        grid[gridRow, gridColumn] = item;
                    }
                }
            }
        }
        int[] columnWidths = ComputeColumnWidths(state, columnCount);
        table = new ZenbeMex.Tables.Table(document);
        IntList gridWidths = new IntList();
        foreach (int columnWidth in columnWidths) {
            gridWidths.Add(columnWidth);
        }
        // The computed column widths are stored as a list on the table properties under key 5103.
        table.GetProperties().SetAttr(5103, (object)gridWidths);
        for (rowIndex = 0; rowIndex < rowCount; rowIndex++) {
            row = new ZenbeMex.Tables.Row(document);
            table.AppendChild<ZenbeMex.Tables.Row>(row);
            height = 0;
            // Only cells that start in this row and span exactly one row set its minimum height.
            // Taller merged cells do not contribute.
            foreach (CellProperties2 item in state.Cells) {
                if (item.RowIndex == rowIndex && item.RowSpan == 1) {
                    height = System.Math.Max(height, item.Height);
                }
            }
            if (height > 0) {
                row.RowFormat.HeightRule = ZenbeMex.HeightRule.AtLeast;
                row.RowFormat.Height = WordStyleConverter.LongTwipsToPoints(height);
            }
            column = 0;
            while (column < columnCount) {
                cell = grid[rowIndex, column];
                // An empty slot, or one held by a cell starting in another column, gets a single
                // blank cell so every column still receives a cell.
                if (cell == null || cell.ColumnIndex != column) {
                    this.AppendCell(row, null, columnWidths[column], 1, ZenbeMex.Tables.CellMerge.None);
                    column++;
                } else {
                    // The span is clipped to the columns that remain. For example, span 3 at
                    // column 4 of 6 becomes 2, and the width is the sum of those columns.
                    span = System.Math.Min(cell.ColumnSpan, columnCount - column);
                    width = 0;
                    for (spanColumn = column; spanColumn < column + span; spanColumn++) {
                        width += columnWidths[spanColumn];
                    }
                    // A cell that starts in this row opens a vertical merge when RowSpan exceeds
                    // 1. Lower rows get empty continuation cells with the same width and span.
                    if (cell.RowIndex == rowIndex) {
                        this.AppendCell(row, cell, width, span, cell.RowSpan > 1 ? ZenbeMex.Tables.CellMerge.First : ZenbeMex.Tables.CellMerge.None);
                    } else {
                        this.AppendCell(row, null, width, span, ZenbeMex.Tables.CellMerge.Previous);
                    }
                    column += span;
                }
            }
        }
        this.ApplyTableFormat(table, state, alignment);
        return table;
    }
    private void AppendCell(ZenbeMex.Tables.Row row, CellProperties2 source, int width, int span, ZenbeMex.Tables.CellMerge merge) {
        ZenbeMex.Tables.Cell cell = new ZenbeMex.Tables.Cell(document);
        row.AppendChild<ZenbeMex.Tables.Cell>(cell);
        cell.CellFormat.Width = WordStyleConverter.TwipsToPoints(width);
        if (span > 1) {
            cell.GetCellProperties().SetGridSpan(span);
        }
        if (merge != ZenbeMex.Tables.CellMerge.None) {
            cell.CellFormat.VerticalMerge = merge;
        }
        if (source != null) {
            ListFormatState2 format = elementLists.GetBorderFormat(source.BorderIndex);
            if (format != null) {
                ZenbeMex.BorderCollection borders = cell.CellFormat.Borders;
                ApplyBorder(borders[ZenbeMex.BorderType.Top], format.TopBorder);
                ApplyBorder(borders[ZenbeMex.BorderType.Left], format.LeftBorder);
                ApplyBorder(borders[ZenbeMex.BorderType.Bottom], format.BottomBorder);
                ApplyBorder(borders[ZenbeMex.BorderType.Right], format.RightBorder);
                // Diagonal borders use DiagonalBorder only when the shadow flag (down) or frame
                // flag (up) is set. Otherwise ApplyBorder receives null and sets LineStyle None.
                ApplyBorder(borders[ZenbeMex.BorderType.DiagonalDown], format.HasShadowFlag() ? format.DiagonalBorder : null);
                ApplyBorder(borders[ZenbeMex.BorderType.DiagonalUp], format.HasFrameFlag() ? format.DiagonalBorder : null);
                if (format.HasFill) {
                    // The shading colour comes from ExtraFlags, read as a BGR value.
                    cell.CellFormat.Shading.BackgroundPatternColor = WordStyleConverter.ColorFromBgr(format.ExtraFlags);
                }
            }
            // Code 1 centres and 2 bottom-aligns. Any other value leaves the cell's default
            // alignment.
            if (source.VerticalAlignment == 1) {
                cell.CellFormat.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Center;
            } else if (source.VerticalAlignment == 2) {
                cell.CellFormat.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Bottom;
            }
            converter.ConvertBlocks(cell, source.Blocks);
        }
        // Guarantees that each cell ends with a paragraph, including blank cells and cells whose
        // converted content ends with another node type.
        if (!(cell.LastChild is ZenbeMex.Paragraph)) {
            cell.AppendChild<ZenbeMex.Paragraph>(new ZenbeMex.Paragraph(document));
        }
    }
    private void ApplyTableFormat(ZenbeMex.Tables.Table table, RenderState2 state, ZenbeMex.ParagraphAlignment alignment) {
        table.AllowAutoFit = false;
        table.TopPadding = WordStyleConverter.LongTwipsToPoints(state.PaddingTop);
        table.LeftPadding = WordStyleConverter.LongTwipsToPoints(state.PaddingLeft);
        table.BottomPadding = WordStyleConverter.LongTwipsToPoints(state.PaddingBottom);
        table.RightPadding = WordStyleConverter.LongTwipsToPoints(state.PaddingRight);
        ListFormatState2 format = elementLists.GetBorderFormat(state.BorderIndex);
        if (format != null) {
            SetTableBorder(table, ZenbeMex.BorderType.Top, format.TopBorder);
            SetTableBorder(table, ZenbeMex.BorderType.Left, format.LeftBorder);
            SetTableBorder(table, ZenbeMex.BorderType.Bottom, format.BottomBorder);
            SetTableBorder(table, ZenbeMex.BorderType.Right, format.RightBorder);
        }
        IndentSpec position = state.Position;
        // Unpositioned tables follow the paragraph alignment, and only Center and Right change the
        // default.
        if (position == null || position.IsInline()) {
            if (alignment == ZenbeMex.ParagraphAlignment.Center) {
                table.Alignment = ZenbeMex.Tables.TableAlignment.Center;
                return;
            }
            if (alignment == ZenbeMex.ParagraphAlignment.Right) {
                table.Alignment = ZenbeMex.Tables.TableAlignment.Right;
            }
            return;
        }
        // A positioned table that is not floating only gets a left indent when Left is non-zero. A
        // floating one gets wrapping, distances, anchors and absolute offsets.
        if (!position.IsFloating()) {
            if (position.Left != 0) {
                table.LeftIndent = WordStyleConverter.LongTwipsToPoints(position.Left);
            }
        } else {
            table.TextWrapping = ZenbeMex.Tables.TextWrapping.Around;
            table.DistanceLeft = WordStyleConverter.LongTwipsToPoints(position.DistanceLeft);
            table.DistanceRight = WordStyleConverter.LongTwipsToPoints(position.DistanceRight);
            table.DistanceTop = WordStyleConverter.LongTwipsToPoints(position.DistanceTop);
            table.DistanceBottom = WordStyleConverter.LongTwipsToPoints(position.DistanceBottom);
            table.HorizontalAnchor = ToHorizontalPosition(position.GetHorizontalAnchor());
            table.VerticalAnchor = ToVerticalPosition(position.GetVerticalAnchor());
            // ToNonZeroPosition turns a converted 0 into 1, so after subtracting 1 a zero position
            // stays 0. A converted 300 becomes 299.
            table.AbsoluteHorizontalDistance = WordStyleConverter.TwipsToPoints(ToNonZeroPosition(position.Left) - 1);
            table.AbsoluteVerticalDistance = WordStyleConverter.TwipsToPoints(ToNonZeroPosition(position.Top) - 1);
        }
        // This applies to both indented and floating tables: 1 centres, 2 right-aligns, and
        // anything else aligns left.
        if (position.GetAlignment() == 1) {
            table.Alignment = ZenbeMex.Tables.TableAlignment.Center;
            return;
        }
        if (position.GetAlignment() == 2) {
            table.Alignment = ZenbeMex.Tables.TableAlignment.Right;
            return;
        }
        table.Alignment = ZenbeMex.Tables.TableAlignment.Left;
    }
    private static int ToNonZeroPosition(int value) {
        int converted = WordStyleConverter.LongToFifths((long)value);
        if (converted != 0) {
            return converted;
        }
        return 1;
    }
    /// <summary>
    /// 0 maps to page and 1 to margin, and every other code falls back to column. The vertical
    /// mapping below falls back to paragraph instead.
    /// </summary>
    private static ZenbeMex.Drawing.RelativeHorizontalPosition ToHorizontalPosition(int anchor) {
        switch (anchor) {
        case 0:
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
        case 1:
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Margin;
        default:
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Column;
        }
    }
    private static ZenbeMex.Drawing.RelativeVerticalPosition ToVerticalPosition(int anchor) {
        switch (anchor) {
        case 0:
            return ZenbeMex.Drawing.RelativeVerticalPosition.Page;
        case 1:
            return ZenbeMex.Drawing.RelativeVerticalPosition.Margin;
        default:
            return ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph;
        }
    }
    /// <summary>
    /// First pass: each column takes the largest width among the single-span cells in it. Second
    /// pass: each multi-span cell, in list order, splits its width minus the known column widths
    /// evenly over its still-zero columns. For example, width 3000 over columns 1000, 0, 0 gives
    /// 1000 each. Columns still at zero take 7200 before conversion, and results are floored at 50.
    /// </summary>
    private static int[] ComputeColumnWidths(RenderState2 state, int columnCount) {
        long[] widths = new long[columnCount];
        int index;
        foreach (CellProperties2 cell in state.Cells) {
            if (cell.ColumnSpan == 1 && cell.ColumnIndex < columnCount) {
                widths[cell.ColumnIndex] = System.Math.Max(widths[cell.ColumnIndex], (long)cell.Width);
            }
        }
        int column, fillColumn, emptyCount;
        long knownWidth;
        int end;
        int[] result;
        foreach (CellProperties2 cell in state.Cells) {
            if (cell.ColumnSpan > 1) {
                end = System.Math.Min(columnCount, cell.ColumnIndex + cell.ColumnSpan);
                knownWidth = 0L;
                emptyCount = 0;
                for (column = cell.ColumnIndex; column < end; column++) {
                    if (widths[column] > 0L) {
                        knownWidth += widths[column];
                    } else {
                        emptyCount++;
                    }
                }
                if (emptyCount != 0) {
                    // When known widths already exceed the cell width, the share is 0, those
                    // columns stay zero and later receive the 7200 default.
                    long share = System.Math.Max(0L, (cell.Width - knownWidth) / emptyCount);
                    for (fillColumn = cell.ColumnIndex; fillColumn < end; fillColumn++) {
                        if (widths[fillColumn] == 0L) {
                            widths[fillColumn] = share;
                        }
                    }
                }
            }
        }
        result = new int[columnCount];
        for (index = 0; index < columnCount; index++) {
            result[index] = System.Math.Max(WordStyleConverter.LongToFifths(widths[index] > 0L ? widths[index] : 7200L), 50);
        }
        return result;
    }
    private static void SetTableBorder(ZenbeMex.Tables.Table table, ZenbeMex.BorderType type, LayoutState4 source) {
        // A None style writes a zero width and an empty colour. Otherwise the width and BGR colour
        // are taken from the source.
        ZenbeMex.LineStyle style = ToLineStyle(source.StartIndex);
        if (style == ZenbeMex.LineStyle.None) {
            table.SetBorder(type, ZenbeMex.LineStyle.None, 0d, System.Drawing.Color.Empty, false);
            return;
        }
        table.SetBorder(type, style, ToLineWidth(source.WidthIndex), WordStyleConverter.ColorFromBgr(source.Flags), false);
    }
    private static void ApplyBorder(ZenbeMex.Border border, LayoutState4 source) {
        // A null source becomes None, and the method returns before any of source's other members
        // are read.
        ZenbeMex.LineStyle style = source != null ? ToLineStyle(source.StartIndex) : ZenbeMex.LineStyle.None;
        border.LineStyle = style;
        if (style == ZenbeMex.LineStyle.None) {
            return;
        }
        border.LineWidth = ToLineWidth(source.WidthIndex);
        border.Color = WordStyleConverter.ColorFromBgr(source.Flags);
    }
    private static double ToLineWidth(int index) {
        // The index is clamped to 0–15, and millimetres are converted to points (÷25.4×72). The
        // result is truncated to whole eighths, clamped to 2–96 eighths (0.25–12 pt), and divided
        // by 8. For example, index 4 (0.25 mm) gives 0.709 pt, 5 eighths and 0.625 pt, and index
        // 15 (5 mm) is capped at 12 pt.
        return System.Math.Min(System.Math.Max((int)(LineWidthsMm[System.Math.Min(System.Math.Max(index, 0), LineWidthsMm.Length - 1)] / 25.4 * 72d * 8d), 2), 96) / 8d;
    }
    /// <summary>
    /// Codes 3 and 7 both give Dot, 14 and 16 give Emboss3D, and 15 and 17 give Engrave3D. Code 1
    /// and any unlisted code give Single.
    /// </summary>
    internal static ZenbeMex.LineStyle ToLineStyle(int style) {
        switch (style) {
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
