/*
 * Turns a detected layout of separator positions into a TableArea for one page. It splits the page
 * into grid slots between neighbouring separators and puts each text item into the slot that holds
 * its top-left corner. Each slot with items becomes a TableAreaCell whose spans come from how far
 * the merged text reaches past later separators. The widths and heights from the separator gaps
 * become the table's column and row sizes.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines methods to parse <see cref="TableArea"/>.
    /// </summary>
    public sealed class TableAreaParser
    {
        #region Fields

        private readonly DocumentContent documentContent;

        #endregion

        #region Constructors

        /// <summary>
        ///  Initializes a new instance of the <see cref="TableAreaParser"/> class.
        /// </summary>
        /// <param name="documentContent">The <see cref="DocumentContent"/> instance.</param>
        public TableAreaParser(DocumentContent documentContent)
        {
            if (documentContent == null)
            {
                throw new ArgumentNullException("documentContent");
            }
            this.documentContent = documentContent;
        }

        #endregion

        #region TableArea Expraction
        /// <summary>
        /// Extracts <see cref="TableArea" />.
        /// </summary>
        /// <param name="pageIndex">Index of the page to parse.</param>
        /// <param name="tableAreaLayout">The <see cref="TableAreaLayout" />.</param>
        /// <returns>
        /// The <see cref="TableArea" />.
        /// </returns>
        public TableArea ParseTableArea(int pageIndex, TableAreaLayout tableAreaLayout)
        {
            if (tableAreaLayout == null)
            {
                throw new ArgumentNullException("rowsAndColumns");
            }
            // A table needs at least two separators on each axis; n separators give n - 1 columns
            // or rows.
            if (tableAreaLayout.VerticalSeparators.Count < 2 || tableAreaLayout.HorizontalSeparators.Count < 2)
                throw new System.InvalidOperationException();
            var page = this.documentContent.GetPage(pageIndex);
            var textAreaItems = new List<TextAreaItem>();
            // Only the Items of each text area are gathered, so a text area with no items adds
            // nothing here.
            foreach (var area in page.TextAreas)
            {
                textAreaItems.AddRange(area.Items);
            }
            var widths = GetColumnWidths(tableAreaLayout);
            var heights = GetRowHeights(tableAreaLayout);
            var cells = new List<TableAreaCell>();
            for (int i = 0; i < tableAreaLayout.HorizontalSeparators.Count - 1; i++)
            {
                for (int j = 0; j < tableAreaLayout.VerticalSeparators.Count - 1; j++)
                {
                    // The slot starts at separator j and i and is sized by the gap to the next
                    // separator.
                    var rect = new Rectangle(tableAreaLayout.VerticalSeparators[j],
                        tableAreaLayout.HorizontalSeparators[i], widths[j], heights[i]);
                    IList<TextAreaItem> items = new List<TextAreaItem>();
                    foreach (var item in textAreaItems)
                    {
                        // The left and top edges are inclusive and the right and bottom edges
                        // exclusive, so an item on a shared edge goes to the right or lower slot.
                        var leftInside = rect.Left <= item.Rectangle.Left && item.Rectangle.Left < rect.Right;
                        var topInside = rect.Top <= item.Rectangle.Top && item.Rectangle.Top < rect.Bottom;
                        if (leftInside && topInside)
                            items.Add(item);
                    }
                    // An empty slot makes no cell, and the TableArea indexer returns null for it.
                    if (items.Count > 0)
                    {
                        var area = new TextArea(items, page);
                        var rowSpan = GetRowSpan(tableAreaLayout, area.Rectangle, i);
                        var colspan = GetColumnSpan(tableAreaLayout, area.Rectangle, j);
                        cells.Add(new TableAreaCell(area, i, j, rowSpan, colspan));
                    }
                }
            }

            return new TableArea(heights, widths, cells);
        }
        /// <summary>
        /// With separators 0, 100, 200, 300 and a cell in column 0 reaching right to 150, the loop
        /// first finds 200 &gt; 150 at i = 2 and returns a span of 2. If no checked separator lies
        /// past the right edge, the span runs to the last column.
        /// </summary>
        private static int GetColumnSpan(TableAreaLayout tableAreaLayout, Rectangle rectangle, int column)
        {
            for (int i = column; i < tableAreaLayout.VerticalSeparators.Count - 1; i++)
            {
                if (tableAreaLayout.VerticalSeparators[i] > rectangle.Right)
                    return i - column;
            }
            return tableAreaLayout.VerticalSeparators.Count - column - 1;
        }
        /// <summary>
        /// Works like GetColumnSpan, using the horizontal separators and the bottom edge of the
        /// rectangle.
        /// </summary>
        private static int GetRowSpan(TableAreaLayout tableAreaLayout, Rectangle rectangle, int row)
        {
            for (int i = row; i < tableAreaLayout.HorizontalSeparators.Count - 1; i++)
            {
                if (tableAreaLayout.HorizontalSeparators[i] > rectangle.Bottom)
                    return i - row;
            }
            return tableAreaLayout.HorizontalSeparators.Count - row - 1;
        }
        /// <summary>
        /// Gives one width per gap between neighbouring vertical separators, so there is one fewer
        /// width than separators.
        /// </summary>
        private static IList<double> GetColumnWidths(TableAreaLayout tableAreaLayout)
        {
            var widths = new List<double>();
            for (int i = 0; i < tableAreaLayout.VerticalSeparators.Count - 1; i++)
            {
                widths.Add(tableAreaLayout.VerticalSeparators[i + 1] - tableAreaLayout.VerticalSeparators[i]);
            }
            return widths;
        }
        private static IList<double> GetRowHeights(TableAreaLayout tableAreaLayout)
        {
            var heights = new List<double>();
            for (int i = 0; i < tableAreaLayout.HorizontalSeparators.Count - 1; i++)
            {
                heights.Add(tableAreaLayout.HorizontalSeparators[i + 1] - tableAreaLayout.HorizontalSeparators[i]);
            }
            return heights;
        }
        #endregion
    }
}
