// Stand-in for Excel's range: cells of an NPOI sheet, with copy and paste through a clipboard of this process.
using System;
using NPOI.HSSF.UserModel;
using NPOI.SS.Formula;
using NPOI.SS.Formula.PTG;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        /// <summary>What Copy put on the clipboard: the range itself, read again when it is pasted.</summary>
        static Range clipboard;

        readonly Worksheet worksheet;
        readonly int firstRow, firstColumn, lastRow, lastColumn;
        /// <summary>What Count counts: cells, or rows (Rows), or columns (Columns).</summary>
        readonly char counts;

        internal Range(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn, char counts = 'c')
        {
            this.worksheet = worksheet;
            this.firstRow = firstRow;
            this.firstColumn = firstColumn;
            this.lastRow = lastRow;
            this.lastColumn = lastColumn;
            this.counts = counts;
        }

        public int Count => counts == 'r' ? lastRow - firstRow + 1 : counts == 'k' ? lastColumn - firstColumn + 1
            : checked((lastRow - firstRow + 1) * (lastColumn - firstColumn + 1));

        public Range Rows => new Range(worksheet, firstRow, firstColumn, lastRow, lastColumn, 'r');

        public Range Columns => new Range(worksheet, firstRow, firstColumn, lastRow, lastColumn, 'k');

        /// <summary>The number of the range's first row, counted from 1.</summary>
        public int Row => firstRow + 1;

        /// <summary>The number of the range's first column, counted from 1.</summary>
        public int Column => firstColumn + 1;

        /// <summary>The cell at RowIndex, ColumnIndex counted from 1 at the range's top left; a missing index counts as 1.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = firstRow + Worksheet.Number(RowIndex) - 1, column = firstColumn + Worksheet.Number(ColumnIndex) - 1;
                return new Range(worksheet, row, column, row, column);
            }
        }

        /// <summary>In characters, as NPOI keeps it (1/256 of a character).</summary>
        public object ColumnWidth
        {
            get { return worksheet.sheet.GetColumnWidth(firstColumn) / 256.0; }
            set
            {
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    worksheet.sheet.SetColumnWidth(column, (int)Math.Round(Convert.ToDouble(value) * 256));
                }
            }
        }

        /// <summary>In points.</summary>
        public object RowHeight
        {
            get
            {
                IRow row = worksheet.sheet.GetRow(firstRow);
                return (double)(row != null ? row.HeightInPoints : worksheet.sheet.DefaultRowHeightInPoints);
            }
            set
            {
                for (int row = firstRow; row <= lastRow; row++)
                {
                    (worksheet.sheet.GetRow(row) ?? worksheet.sheet.CreateRow(row)).HeightInPoints = (float)Convert.ToDouble(value);
                }
            }
        }

        /// <summary>Copies to Destination, or without one to the clipboard.</summary>
        public object Copy(object Destination)
        {
            if (Destination is Range destination)
            {
                destination.Paste(this);
            }
            else
            {
                clipboard = this;
            }
            return true;
        }

        /// <summary>Pastes the copied cells (values, formulas, formats and merged areas) at this range's top left.</summary>
        public object PasteSpecial(XlPasteType Paste, XlPasteSpecialOperation Operation, object SkipBlanks, object Transpose)
        {
            this.Paste(clipboard ?? throw new InvalidOperationException("PasteSpecial failed: nothing has been copied."));
            return true;
        }

        void Paste(Range source)
        {
            ISheet from = source.worksheet.sheet, to = worksheet.sheet;
            int rows = firstRow - source.firstRow, columns = firstColumn - source.firstColumn;
            for (int r = source.firstRow; r <= source.lastRow; r++)
            {
                IRow row = from.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                IRow target = to.GetRow(r + rows) ?? to.CreateRow(r + rows);
                for (int c = Math.Max(source.firstColumn, (int)row.FirstCellNum); c <= source.lastColumn && c < row.LastCellNum; c++)
                {
                    ICell cell = row.GetCell(c);
                    if (cell == null)
                    {
                        continue;
                    }
                    ICell copy = target.GetCell(c + columns) ?? target.CreateCell(c + columns);
                    copy.CellStyle = worksheet.owner.Style(cell.CellStyle, source.worksheet.owner.book);
                    if (cell.CellType != CellType.Formula)
                    {
                        SetValue(copy, cell, cell.CellType);
                        continue;
                    }
                    try
                    {
                        copy.SetCellFormula(Shift(cell, rows, columns));
                    }
                    catch (Exception)
                    {
                        // A formula that cannot stand in the new sheet (a sheet it names is not there) keeps its value.
                        SetValue(copy, cell, cell.CachedFormulaResultType);
                    }
                }
            }
            for (int i = 0; i < from.NumMergedRegions; i++)
            {
                CellRangeAddress merged = from.GetMergedRegion(i);
                if (merged.FirstRow >= source.firstRow && merged.LastRow <= source.lastRow && merged.FirstColumn >= source.firstColumn && merged.LastColumn <= source.lastColumn)
                {
                    to.AddMergedRegion(new CellRangeAddress(merged.FirstRow + rows, merged.LastRow + rows, merged.FirstColumn + columns, merged.LastColumn + columns));
                }
            }
        }

        static void SetValue(ICell copy, ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric: copy.SetCellValue(cell.NumericCellValue); break;
                case CellType.String: copy.SetCellValue(cell.StringCellValue); break;
                case CellType.Boolean: copy.SetCellValue(cell.BooleanCellValue); break;
                case CellType.Error: copy.SetCellErrorValue(cell.ErrorCellValue); break;
                default: copy.SetBlank(); break;
            }
        }

        /// <summary>Moves the formula's relative references by the paste's offset, as a paste in Excel does.</summary>
        static string Shift(ICell cell, int rows, int columns)
        {
            if (rows == 0 && columns == 0)
            {
                return cell.CellFormula;
            }
            IWorkbook book = cell.Sheet.Workbook;
            IFormulaParsingWorkbook parsing = book is HSSFWorkbook hssf ? (IFormulaParsingWorkbook)HSSFEvaluationWorkbook.Create(hssf) : XSSFEvaluationWorkbook.Create((XSSFWorkbook)book);
            Ptg[] ptgs = FormulaParser.Parse(cell.CellFormula, parsing, FormulaType.Cell, book.GetSheetIndex(cell.Sheet));
            foreach (Ptg ptg in ptgs)
            {
                if (ptg is RefPtgBase reference)
                {
                    if (reference.IsRowRelative) reference.Row += rows;
                    if (reference.IsColRelative) reference.Column += columns;
                }
                else if (ptg is AreaPtgBase area)
                {
                    if (area.IsFirstRowRelative) area.FirstRow += rows;
                    if (area.IsLastRowRelative) area.LastRow += rows;
                    if (area.IsFirstColRelative) area.FirstColumn += columns;
                    if (area.IsLastColRelative) area.LastColumn += columns;
                }
            }
            return FormulaRenderer.ToFormulaString((IFormulaRenderingWorkbook)parsing, ptgs);
        }
    }
}
