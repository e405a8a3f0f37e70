/*
 * Describes one table cell: its top-left row and column, how many rows and columns it spans, and
 * the page area holding its content. Every value is set once in the constructor. PageTableArea
 * reads RowIndex, ColumnIndex, RowSpan and ColumnSpan to place the cell in its grid.
 */
namespace GalnoRas.Parser.Data
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;


    [ComVisible(false)]
    public sealed class PageTableAreaCell
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int cellRowIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int cellColumnIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int cellRowSpan;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int cellColumnSpan;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageArea cellPageArea;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cellText;

        public PageTableAreaCell(int rowIndex, int columnIndex, PageArea pageArea, int rowSpan, int columnSpan)
        {
            // Indexes start at 0 and spans at 1, so each cell covers at least one grid position. A
            // null pageArea is also rejected, with ArgumentOutOfRangeException.
            if (rowIndex < 0)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }
            if (columnIndex < 0)
            {
                throw new ArgumentOutOfRangeException("columnIndex");
            }
            if (rowSpan < 1)
            {
                throw new ArgumentOutOfRangeException("rowSpan");
            }
            if (columnSpan < 1)
            {
                throw new ArgumentOutOfRangeException("columnSpan");
            }
            if (pageArea == null)
            {
                throw new ArgumentOutOfRangeException("pageArea");
            }
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            RowSpan = rowSpan;
            ColumnSpan = columnSpan;
            PageArea = pageArea;
            // Text is copied from the area only when that area is a PageTextArea; for an image,
            // barcode or any other area, Text stays null. The copy is taken once, here.
            var textArea = pageArea as PageTextArea;
            Text = textArea == null ? null : textArea.Text;
        }

        public int RowIndex
        {
            get
            {
                return cellRowIndex;
            }
            private set
            {
                cellRowIndex = value;
            }
        }

        public int ColumnIndex
        {
            get
            {
                return cellColumnIndex;
            }
            private set
            {
                cellColumnIndex = value;
            }
        }

        public int RowSpan
        {
            get
            {
                return cellRowSpan;
            }
            private set
            {
                cellRowSpan = value;
            }
        }

        public int ColumnSpan
        {
            get
            {
                return cellColumnSpan;
            }
            private set
            {
                cellColumnSpan = value;
            }
        }

        public PageArea PageArea
        {
            get
            {
                return cellPageArea;
            }
            private set
            {
                cellPageArea = value;
            }
        }

        /// <summary>
        /// For a text area this matches that area's Text, which PageTextArea never leaves null. For
        /// any other content it is null.
        /// </summary>
        public string Text
        {
            get
            {
                return cellText;
            }
            private set
            {
                cellText = value;
            }
        }
    }
}
