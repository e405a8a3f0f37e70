/*
 * Renders each worksheet of a workbook as a formatted table, treating one sheet as one page, and
 * writes the sheet header, its rows and the closing table markup into a caller's stream. All text
 * goes through formatters created from a replaceable document formatter. Sheet and row extraction
 * share cached state: the text formatter, a table formatter holding column widths, and the index
 * of the sheet that table formatter was built for. The table formatter is rebuilt whenever another
 * sheet is requested. Each cell is resolved against merged areas, rendered at its width, remapped
 * past unselected columns, and added to its row only if it differs from the previous cell.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Parser.Formatters;
using GalnoRas.Parser.Formatters.Plain;
using System.IO;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Extracts text content from spreadsheet while preserving its original layout.
    /// </summary>
    public sealed class CellsFormattedTextExtractor : CellsTextExtractorBase, IHighlightExtractor, IPageTextExtractor, ITextExtractorWithFormatter
    {
        /// <summary>
        /// Cached formatters built from the document formatter; the table formatter is also tied to
        /// the sheet held in pageIndex.
        /// </summary>
        DocumentFormatter documentFormatter;
        TextFormatter   textFormatter;
        TableFormatter tableFormatter;
        /// <summary>
        /// Falls back to a plain document formatter when none is set, so callers never see null
        /// here.
        /// </summary>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                if (documentFormatter == null)
                {
                    documentFormatter = new PlainDocumentFormatter();
                }
                return documentFormatter;
            }
            set
            {
                // The text and table formatters are created by the document formatter, so both are
                // dropped here and rebuilt lazily from the new one on next use.
                documentFormatter = value ?? new PlainDocumentFormatter();
                SetTextFormatter(null);
                SetTableFormatter(null);
                SetReader(null);
                Reset();
            }
        }
        private TableFormatter GetTableFormatter()
        {
            return tableFormatter;
        }
        private void SetTableFormatter(TableFormatter tableFormatter)
        {
            this.tableFormatter = tableFormatter;
        }
        /// <summary>
        /// Created on first use from the current document formatter and kept until
        /// DocumentFormatter is replaced.
        /// </summary>
        private TextFormatter GetTextFormatter()
        {
            if (textFormatter == null)
            {
                textFormatter = DocumentFormatter.CreateTextFormatter();
            }
            return textFormatter;
        }

        private void SetTextFormatter(TextFormatter textFormatter)
        {
            this.textFormatter = textFormatter;
        }
        /// <summary>
        /// -1 means no sheet has been rendered yet, so the first sheet or row extraction always
        /// builds a fresh table formatter.
        /// </summary>
        int pageIndex = -1;
        private int GetPageIndex()
        {
            return pageIndex;
        }
        private void SetPageIndex(int pageIndex)
        {
            this.pageIndex = pageIndex;
        }

        /// <summary>
        /// Highlights are searched over the whole workbook using the same document formatter that
        /// formats extracted text.
        /// </summary>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            return HighlightUtil.FindHighlights(GetWorkbook(), DocumentFormatter, highlightOptions);
        }

        /// <summary>
        /// A page is a worksheet, so the page count equals the sheet count and page indices are
        /// sheet indices.
        /// </summary>
        int IPageTextExtractor.PageCount
        {
            get
            {
                return this.SheetCount;
            }
        }

        /// <summary>
        /// Clearing the table formatter forces its column widths to be rebuilt from the worksheet
        /// on the next extraction.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            SetTableFormatter(null);
        }
        /// <summary>
        /// Extracts all text content from a spreadsheet while preserving its original layout.
        /// </summary>
        /// <param name="pageIndex">Zero-based page index.</param>
        /// <returns>Text extracted from a specified spreadsheet while preserving its original layout.</returns>
        string IPageTextExtractor.ExtractPage(int pageIndex)
        {
            return ExtractSheet(pageIndex);
        }

        /// <summary>
        /// Extract sheet header to stream
        /// </summary>
        internal override long ExtractSheetHeader(Stream stream, int sheetIndex, bool updateSheetIndex)
        {
            try
            {
                // The result is the number of bytes this call added, measured from the stream
                // position before writing.
                long startPos = stream.Position;

                var sheetInfo = GetSheetInfo(sheetIndex);
                using (TextWriter tw = new NotClosingStreamWriter(stream, true))
                {
                    // Only the worksheet name is written, formatted as plain text with empty part
                    // options.
                    tw.Write(GetTextFormatter().GetText(new TextItem(sheetInfo.GetWorksheet().Name), DocumentPartOptions.Empty));
                }
                // Position is read after the writer block ends, so the count covers what the
                // writer emitted.
                return stream.Position - startPos;
            }
            catch (CellsException cpe)
            {
                throw new GalnoRasParserException(cpe.Message);
            }
        }

        /// <summary>
        /// Extracts spreadsheet row to stream
        /// </summary>
        internal override long ExtractSheetRow(Stream stream, int sheetIndex, int rowIndex, bool isLastRow, params string[] columns)
        {
            try
            {
                // A non-empty footer for this row stops row output: the table is closed, the
                // footer text is written, and -1 is returned instead of a byte count.
                string footer = ImagesUtil.Footer(WorkbookPassword, rowIndex);
                if (!string.IsNullOrEmpty(footer))
                {
                    using (TextWriter tw = new NotClosingStreamWriter(stream, true))
                    {
                        tw.Write(GetTableFormatter().CloseTable());
                        tw.Write(GetTextFormatter().GetText(footer));
                        return -1;
                    }
                }

                long startPos = stream.Position;

                // Switching to another sheet discards the table formatter so its column widths
                // come from the new sheet.
                if (GetPageIndex() != sheetIndex)
                {
                    SetPageIndex(sheetIndex);
                    SetTableFormatter(null);
                }

                var sheetInfo = GetSheetInfo(sheetIndex);

                // With no column names given, nothing is ignored and every column is kept.
                var columnIndices = GetIgnoredColumns(columns, sheetInfo);
                UpdateTableFormatter(sheetInfo, columnIndices);

                using (TextWriter tw = new NotClosingStreamWriter(stream, true))
                {
                    var row = sheetInfo.GetWorksheet().Cells.Rows[rowIndex];

                    // The row height is divided by 15 and rounded to even on ties: 15 gives 1,
                    // 22.5 gives 2 and 37.5 gives 2.
                    var tableRow = new TableRow(row.Index, (int?)Math.Round(row.Height / 15d));
                    // Cells come from the row itself; cells inside a merged area are mapped to the
                    // area's top-left cell, and AddCell drops the consecutive repeats.
                    foreach (Cell srcCell in row)
                    {
                        var tableCell = GetTableCell(sheetInfo.GetWorksheet(), srcCell.Row, srcCell.Column, columnIndices);
                        AddCell(tableRow, tableCell);
                    }

                    tw.Write(GetTableFormatter().GetText(tableRow, DocumentPartOptions.Empty));

                    // Only the caller's last-row flag closes the table, so rows extracted one by
                    // one stay inside one open table until then.
                    if (isLastRow)
                        tw.Write(GetTableFormatter().CloseTable());
                }
                return stream.Position - startPos;
            }
            catch (CellsException cpe)
            {
                throw new GalnoRasParserException(cpe.Message);
            }
        }

        /// <summary>
        /// Extracts spreadsheet to stream
        /// </summary>
        internal override long ExtractSheet(Stream stream, int sheetIndex, params string[] columns)
        {
            try
            {
                // This overload writes only the rows and closing markup; the header is written
                // separately by ExtractSheetHeader.
                var sheetInfo = GetSheetInfo(sheetIndex);
                var columnIndices = GetIgnoredColumns(columns, sheetInfo);

                if (GetPageIndex() != sheetIndex)
                {
                    SetPageIndex(sheetIndex);
                    SetTableFormatter(null);
                }

                UpdateTableFormatter(sheetInfo, columnIndices);

                long startPos = stream.Position;

                using (TextWriter tw = new NotClosingStreamWriter(stream, true))
                {
                    // RowCount is the last data row index plus one, so rows 0 through the last
                    // data row are written, empty rows included.
                    for (int rowIndex = 0; rowIndex < sheetInfo.RowCount; rowIndex++)
                    {
                        // Same footer check as in ExtractSheetRow: at the first row with a footer
                        // the table is closed and the loop ends with -1.
                        string footer = ImagesUtil.Footer(WorkbookPassword, rowIndex);
                        if (!string.IsNullOrEmpty(footer))
                        {
                            tw.Write(GetTableFormatter().CloseTable());
                            tw.Write(GetTextFormatter().GetText(footer));
                            return -1;
                        }

                        var row = sheetInfo.GetWorksheet().Cells.Rows[rowIndex];

                        var tableRow = new TableRow(row.Index, (int?)Math.Round(row.Height / 15d));
                        foreach (Cell srcCell in row)
                        {
                            var tableCell = GetTableCell(sheetInfo.GetWorksheet(), srcCell.Row, srcCell.Column, columnIndices);
                            AddCell(tableRow, tableCell);
                        }

                        tw.Write(GetTableFormatter().GetText(tableRow, DocumentPartOptions.Empty));
                    }
                    // Reached only when no row produced a footer; closes the table after the final
                    // row.
                    tw.Write(GetTableFormatter().CloseTable());
                }
                return stream.Position - startPos;
            }

            catch (CellsException cpe)
            {
                throw new GalnoRasParserException(cpe.Message);
            }
        }

        /// <summary>
        /// Adds the cell only if it is non-null and either the row is empty or the comparer finds
        /// it different from the row's last cell. For example, a cell merged across three columns
        /// is added once instead of three times. Null cells, those whose columns are all ignored,
        /// are skipped.
        /// </summary>
        static void AddCell(TableRow row, TableCell cell)
        {
            var hasCellToAdd = cell != null; // Ensure that there is a cell to add
            var rowIsEmpty = row.Count == 0; // Ensure that the row is empty

            if (hasCellToAdd)
            {
                if (!rowIsEmpty)
                {
                    // Here rowIsEmpty turns into "may add": true when the new cell differs from
                    // the last cell in the row.
                    rowIsEmpty |= TableCellComparer.Instance.Compare(row[row.Count - 1], cell) != 0;
                }
            }

            if (hasCellToAdd)
            {
                // Add the cell since at least one of the criteria is true
                if (rowIsEmpty)
                {
                    row.Add(cell);
                }
            }
        }

        /// <summary>
        /// Returns the zero-based indices of the sheet columns whose names are not in the requested
        /// list. For example, names [A, B, C] with columns ["B"] give [0, 2]. The match uses plain
        /// string equality against the sheet's column names.
        /// </summary>
        private static List<int> GetIgnoredColumns(string[] columns, CellsSheetInfo sheet)
        {
            if (columns == null || columns.Length == 0)
                return new List<int>();

            var ignore = new List<int>();
            for (int i = 0, count = sheet.ColumnNames.Count; i < count; i++)
            {
                int index = Array.IndexOf(columns, sheet.ColumnNames[i]);
                if (index == -1) // ignore column
                    ignore.Add(i);
            }
            return ignore;
        }

        /// <summary>
        /// Maps a worksheet column index to its position after ignored columns are removed, or -1
        /// if the column itself is ignored. For example, with ignored [1, 3], index 4 becomes 2 and
        /// index 3 becomes -1. The subtraction counts every ignored index not above the given one,
        /// so the list need not be sorted.
        /// </summary>
        private static int GetNotIgnoredColumnIndex(int index, List<int> ignoredColumns)
        {
            if (ignoredColumns == null)
                return index;

            if (ignoredColumns.Contains(index)) // This column should be ignored
            {
                return -1;
            }

            int newIndex = index;
            for (int i = 0; i < ignoredColumns.Count; i++)
            {
                if (index >= ignoredColumns[i])
                {
                    newIndex--;
                }
            }
            return newIndex;
        }

        /// <summary>
        /// Counts the columns of a span that survive, subtracting each ignored index inside
        /// [startIndex, startIndex + columnSpan). For example, start 0, span 4 and ignored [1, 3]
        /// give 2.
        /// </summary>
        private static int GetNotIgnoredColumnSpan(int startIndex, int columnSpan, List<int> ignoredColumns)
        {
            if (ignoredColumns == null)
                return startIndex;

            int cols = columnSpan;
            for (int i = 0; i < ignoredColumns.Count; i++)
            {
                if (startIndex <= ignoredColumns[i] && ignoredColumns[i] < startIndex + columnSpan)
                {
                    cols--;
                }
            }
            return cols;
        }

        /// <summary>
        /// Column widths are set only when the table formatter is created, once per sheet. Later
        /// calls on the same sheet with another column selection keep the widths already stored.
        /// </summary>
        void UpdateTableFormatter(CellsSheetInfo sheetInfo, List<int> columnIndices)
        {
            if (GetTableFormatter() == null)
            {
                SetTableFormatter(DocumentFormatter.CreateTableFormatter());
                for (int c = 0; c < sheetInfo.GetWorksheet().Cells.Columns.Count; c++)
                {
                    var newIndex = GetNotIgnoredColumnIndex(c, columnIndices);
                    if (newIndex > -1)
                    {
                        // Widths are stored under the remapped index, so kept columns are packed
                        // left; for example, with column 1 ignored, sheet column 2's width goes to
                        // slot 1.
                        GetTableFormatter().ColumnWidthCollection[newIndex] = (int)sheetInfo.GetWorksheet().Cells.Columns[c].Width;
                    }
                }
            }
        }

        /// <summary>
        /// Gets information about a spreadsheet cell.
        /// </summary>
        /// <param name="sheet">The worksheet containing a cell.</param>
        /// <param name="rowIndex">Zero-based row index.</param>
        /// <param name="columnIndex">Zero-based column index.</param>
        /// <returns>Table cell info.</returns>
        private TableCell GetTableCell(Worksheet sheet, int rowIndex, int columnIndex, List<int> ignoredColumns)
        {
            // Defaults describe a single unmerged cell; a merged area overrides them below.
            int rowSpan = 1, columnSpan = 1, cellRowIndex = rowIndex, cellColumnIndex = columnIndex;
            int width = (int)sheet.Cells.Columns[columnIndex].Width;

            // Processing Merged Cell by initialising params for rowspan and colspan
            foreach (var mergedArea in sheet.Cells.MergedCells)
            {
                bool rowIsInArea = mergedArea.StartRow <= rowIndex && rowIndex <= mergedArea.EndRow;
                bool columnIsInArea = mergedArea.StartColumn <= columnIndex && columnIndex <= mergedArea.EndColumn;
                // Every area is checked and none breaks the loop, so if several areas matched, the
                // last one would set the values.
                if (rowIsInArea && columnIsInArea)
                {
                    cellRowIndex = mergedArea.StartRow;
                    cellColumnIndex = mergedArea.StartColumn;
                    rowSpan = mergedArea.EndRow - mergedArea.StartRow + 1;
                    columnSpan = mergedArea.EndColumn - mergedArea.StartColumn + 1;
                    // A merged cell's width is the sum of the widths of every column it covers.
                    width = 0;
                    for (int i = mergedArea.StartColumn; i <= mergedArea.EndColumn; i++)
                        width += (int)sheet.Cells.Columns[i].Width;
                }
            }

            // Values are read from the top-left cell of the merged area, so each covered position
            // yields the same text.
            Cell cell = sheet.Cells[cellRowIndex, cellColumnIndex];
            // A null value gives empty text; other values are converted with the current culture,
            // so number and date text depend on the thread's culture.
            string htmlText = cell.Value == null ? string.Empty : GetTextFormatter().GetText(new TextItem(Convert.ToString(cell.Value, System.Globalization.CultureInfo.CurrentCulture)),
                new DocumentPartOptions(width));

            // Index and span are computed from the merged area's start column, not from the
            // position requested.
            var index = GetNotIgnoredColumnIndex(cellColumnIndex, ignoredColumns);
            var span = GetNotIgnoredColumnSpan(cellColumnIndex, columnSpan, ignoredColumns);

            // A cell whose span loses every column returns null. A cell whose start column is
            // ignored but whose span survives keeps its span, has its index clamped to 0 and has
            // its text blanked.
            return span >= 1
                ? new TableCell(cellRowIndex, Math.Max(0, index), index < 0 ? string.Empty : htmlText, TableCellBorders.Empty, rowSpan, span)
                : null;
        }
    }
}
