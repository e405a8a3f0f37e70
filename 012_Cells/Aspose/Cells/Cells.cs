namespace Aspose.Cells
{
    using System;
    using NPOI.SS.UserModel;
    using NPOI.SS.Util;

    /// <summary>
    /// The cells of a sheet.
    /// </summary>
    public class Cells
    {
        private readonly Worksheet worksheet;

        internal Cells(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        /// <summary>
        /// The smallest range holding every cell and merged area of the sheet; null when the sheet has none.
        /// </summary>
        public Range MaxDisplayRange
        {
            get
            {
                ISheet sheet = this.worksheet.Sheet;
                int firstRow = int.MaxValue, lastRow = -1, firstCol = int.MaxValue, lastCol = -1;
                foreach (IRow row in sheet)
                {
                    if (row.FirstCellNum < 0)
                        continue;
                    firstRow = Math.Min(firstRow, row.RowNum);
                    lastRow = Math.Max(lastRow, row.RowNum);
                    firstCol = Math.Min(firstCol, row.FirstCellNum);
                    lastCol = Math.Max(lastCol, row.LastCellNum - 1);
                }
                foreach (CellRangeAddress merged in sheet.MergedRegions)
                {
                    firstRow = Math.Min(firstRow, merged.FirstRow);
                    lastRow = Math.Max(lastRow, merged.LastRow);
                    firstCol = Math.Min(firstCol, merged.FirstColumn);
                    lastCol = Math.Max(lastCol, merged.LastColumn);
                }
                if (lastRow < 0)
                    return null;
                return new Range(this.worksheet, firstRow, firstCol, lastRow - firstRow + 1, lastCol - firstCol + 1);
            }
        }

        public Range CreateRange(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            if (firstRow < 0 || firstColumn < 0 || totalRows < 1 || totalColumns < 1)
                throw new ArgumentOutOfRangeException("totalRows", "A range needs a first cell and at least one row and one column.");
            return new Range(this.worksheet, firstRow, firstColumn, totalRows, totalColumns);
        }
    }

    public class Range
    {
        internal readonly Worksheet Worksheet;

        internal Range(Worksheet worksheet, int firstRow, int firstColumn, int rowCount, int columnCount)
        {
            this.Worksheet = worksheet;
            this.FirstRow = firstRow;
            this.FirstColumn = firstColumn;
            this.RowCount = rowCount;
            this.ColumnCount = columnCount;
        }

        public int FirstRow { get; private set; }

        public int FirstColumn { get; private set; }

        public int RowCount { get; private set; }

        public int ColumnCount { get; private set; }

        /// <summary>
        /// Copies the source range into this one, from this range's first cell on.
        /// </summary>
        public void Copy(Range range, PasteOptions options)
        {
            CellCopier.CopyRange(range, this, options ?? new PasteOptions());
        }
    }

    public class PasteOptions
    {
        public PasteOptions()
        {
            this.PasteType = PasteType.Default;
        }

        public PasteType PasteType { get; set; }

        /// <summary>
        /// Blank source cells leave the target cells as they are.
        /// </summary>
        public bool SkipBlanks { get; set; }

        /// <summary>
        /// Hidden rows and columns of the source are left out, and the visible ones close up.
        /// </summary>
        public bool OnlyVisibleCells { get; set; }
    }

    /// <summary>
    /// Page margins of a sheet, in centimetres.
    /// </summary>
    public class PageSetup
    {
        private readonly ISheet sheet;

        internal PageSetup(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public double LeftMargin
        {
            get { return this.sheet.GetMargin(MarginType.LeftMargin) * 2.54; }
            set { this.sheet.SetMargin(MarginType.LeftMargin, value / 2.54); }
        }

        public double RightMargin
        {
            get { return this.sheet.GetMargin(MarginType.RightMargin) * 2.54; }
            set { this.sheet.SetMargin(MarginType.RightMargin, value / 2.54); }
        }

        public double TopMargin
        {
            get { return this.sheet.GetMargin(MarginType.TopMargin) * 2.54; }
            set { this.sheet.SetMargin(MarginType.TopMargin, value / 2.54); }
        }

        public double BottomMargin
        {
            get { return this.sheet.GetMargin(MarginType.BottomMargin) * 2.54; }
            set { this.sheet.SetMargin(MarginType.BottomMargin, value / 2.54); }
        }
    }
}
