/*
 * Turns a page and a given table layout into a TableArea of cells. The page's text areas are
 * flattened into positioned items, the separators become column widths and row heights, and each
 * grid slot collects the items that fit inside it. A slot with items becomes a cell whose row and
 * column spans come from where its combined text rectangle fits among the separators. Slots
 * without items, or whose spans cannot be resolved, produce no cell.
 */
using GalnoRas.Parser.Legacy.Common;
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Tries to detect table area on page.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableAreaParser
    {
        private readonly DocumentContent documentContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableAreaParser"/> class.
        /// </summary>
        /// <param name="documentContent">Document content.</param>
        public TableAreaParser(DocumentContent documentContent)
        {
            if (documentContent == null)
            {
                throw new ArgumentNullException("documentContent");
            }

            this.documentContent = documentContent;
        }

        /// <summary>
        /// Parses table area on page.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="tableAreaLayout">Table layout.</param>
        /// <returns>Parsed table area.</returns>
        /// <exception cref="System.ArgumentNullException">Throws if <paramref name="tableAreaLayout"/> is null.</exception>
        /// <exception cref="System.InvalidOperationException">Throws if table has to few columns or rows.</exception>
        public TableArea ParseTableArea(int pageIndex, TableAreaLayout tableAreaLayout)
        {
            if (tableAreaLayout == null)
            {
                throw new ArgumentNullException("tableAreaLayout");
            }

            // At least two lines per axis are needed to form one row and one column; with fewer,
            // the method throws without a message.
            if (tableAreaLayout.VerticalSeparators.Count < 2 ||
                tableAreaLayout.HorizontalSeparators.Count < 2)
            {
                throw new InvalidOperationException();
            }

            DocumentPage page = documentContent.GetPage(pageIndex);
            List<TextAreaItem> items = new List<TextAreaItem>();
            // Same flattening as the detector: an area without items stands in as one item made
            // from its own rectangle and text.
            foreach (TextArea textArea in page.TextAreas)
            {
                if (textArea.Items.Count == 0)
                {
                    items.Add(new TextAreaItem(textArea.Rectangle, textArea.Text));
                }
                else
                {
                    items.AddRange(textArea.Items);
                }
            }

            List<double> columns = ExtractColumnsWidth(tableAreaLayout);
            List<double> rows = ExtractRowsHeight(tableAreaLayout);

            List<TableAreaCell> cells = new List<TableAreaCell>();
            // Rows and columns are indexed by gap, so n separators give n-1 slots; each slot's
            // rectangle starts at its left and top separators and takes the matching width and
            // height.
            for (int row = 0; row < tableAreaLayout.HorizontalSeparators.Count - 1; row++)
            {
                for (int column = 0; column < tableAreaLayout.VerticalSeparators.Count - 1; column++)
                {
                    Rectangle cellRectangle = new Rectangle(tableAreaLayout.VerticalSeparators[column],
                        tableAreaLayout.HorizontalSeparators[row],
                        columns[column],
                        rows[row]);
                    List<TextAreaItem> cellItems = FilterByRectangle(items, cellRectangle);
                    if (cellItems.Count > 0)
                    {
                        TextArea cellTextArea = new TextArea(cellItems, page);
                        // Spans are judged from the rectangle of the TextArea built from the
                        // matched items, not from the slot, so they follow where the text actually
                        // lies.
                        int? maybeRowSpan = ResolveRowSpan(tableAreaLayout, cellTextArea.Rectangle, row);
                        int? maybeColumnSpan = ResolveColumnSpan(tableAreaLayout, cellTextArea.Rectangle, column);
                        // If either span cannot be found, the slot is dropped even though it holds
                        // text.
                        if (maybeRowSpan.HasValue && maybeColumnSpan.HasValue)
                        {
                            cells.Add(new TableAreaCell(cellTextArea, row, column, maybeRowSpan.Value, maybeColumnSpan.Value));
                        }
                    }
                }
            }

            // TableArea indexes each cell under every slot its spans cover; when two cells claim
            // the same slot, the later one in row-major order wins.
            return new TableArea(rows, columns, cells);
        }

        /// <summary>
        /// Unlike the detector's overlap test, this keeps an item only when both the horizontal and
        /// the vertical fit checks accept it against the slot edges.
        /// </summary>
        private static List<TextAreaItem> FilterByRectangle(List<TextAreaItem> items, Rectangle relocatableRectangle)
        {
            List<TextAreaItem> filteredItems = new List<TextAreaItem>();

            foreach (TextAreaItem item in items)
            {
                bool horizontalFit = item.Rectangle.HorizontalFit(relocatableRectangle.Left,
                    relocatableRectangle.Right);
                bool verticalFit = item.Rectangle.VerticalFit(relocatableRectangle.Top, relocatableRectangle.Bottom);
                if (!(horizontalFit && verticalFit))
                {
                    continue;
                }

                filteredItems.Add(item);
            }

            return filteredItems;
        }

        /// <summary>
        /// Scans separator pairs from the cell's own column rightward and returns how many gaps it
        /// takes to reach the first pair that the span check accepts. Starting at column 1 and
        /// matching the pair that ends at separator 3 gives a span of 2. Returns null when no pair
        /// matches.
        /// </summary>
        private static int? ResolveColumnSpan(TableAreaLayout tableAreaLayout, Rectangle rectangle, int startedIndex)
        {
            for (int i = startedIndex + 1; i < tableAreaLayout.VerticalSeparators.Count; i++)
            {
                double left = tableAreaLayout.VerticalSeparators[i - 1];
                double right = tableAreaLayout.VerticalSeparators[i];
                if (rectangle.HorizontalSpanFit(left, right))
                {
                    return i - startedIndex;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search downward over the horizontal separators; starting at row 0 and matching the
        /// pair that ends at separator 1 gives a span of 1.
        /// </summary>
        private static int? ResolveRowSpan(TableAreaLayout tableAreaLayout, Rectangle rectangle, int startedIndex)
        {
            for (int i = startedIndex + 1; i < tableAreaLayout.HorizontalSeparators.Count; i++)
            {
                double top = tableAreaLayout.HorizontalSeparators[i - 1];
                double bottom = tableAreaLayout.HorizontalSeparators[i];

                if (rectangle.VerticalSpanFit(top, bottom))
                {
                    return i - startedIndex;
                }
            }
            return null;
        }

        /// <summary>
        /// Widths are differences between neighbouring lines: lines at 10, 50, 90 give widths of 40
        /// and 40.
        /// </summary>
        private static List<double> ExtractColumnsWidth(TableAreaLayout tableAreaLayout)
        {
            List<double> columns = new List<double>();
            for (int i = 0; i < tableAreaLayout.VerticalSeparators.Count - 1; i++)
            {
                columns.Add(tableAreaLayout.VerticalSeparators[i + 1] - tableAreaLayout.VerticalSeparators[i]);
            }

            return columns;
        }

        /// <summary>
        /// Heights are built the same way, one for each gap between horizontal lines.
        /// </summary>
        private static List<double> ExtractRowsHeight(TableAreaLayout tableAreaLayout)
        {
            List<double> rows = new List<double>();
            for (int i = 0; i < tableAreaLayout.HorizontalSeparators.Count - 1; i++)
            {
                rows.Add(tableAreaLayout.HorizontalSeparators[i + 1] - tableAreaLayout.HorizontalSeparators[i]);
            }

            return rows;
        }
    }
}
