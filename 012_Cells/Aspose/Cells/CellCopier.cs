namespace Aspose.Cells
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.Formula;
    using NPOI.SS.Formula.PTG;
    using NPOI.SS.UserModel;
    using NPOI.SS.Util;
    using NPOI.XSSF.UserModel;

    /// <summary>
    /// Copies cells, formats and merged areas between NPOI sheets, of one workbook or of two (.xls and .xlsx alike).
    /// </summary>
    internal sealed class CellCopier
    {
        private readonly IWorkbook from;
        private readonly IWorkbook to;
        private readonly Dictionary<short, ICellStyle> styles = new Dictionary<short, ICellStyle>();

        private CellCopier(IWorkbook from, IWorkbook to)
        {
            this.from = from;
            this.to = to;
        }

        internal static void CopySheet(ISheet source, ISheet target)
        {
            foreach (IRow row in target.Cast<IRow>().ToList())
                target.RemoveRow(row);
            for (int i = target.NumMergedRegions - 1; i >= 0; i--)
                target.RemoveMergedRegion(i);
            CellCopier copier = new CellCopier(source.Workbook, target.Workbook);
            int lastCol = 0;
            foreach (IRow row in source)
            {
                IRow newRow = target.CreateRow(row.RowNum);
                newRow.Height = row.Height;
                newRow.ZeroHeight = row.ZeroHeight;
                foreach (ICell cell in row)
                    copier.CopyCell(cell, newRow.CreateCell(cell.ColumnIndex));
                lastCol = Math.Max(lastCol, row.LastCellNum);
            }
            target.DefaultColumnWidth = source.DefaultColumnWidth;
            target.DefaultRowHeight = source.DefaultRowHeight;
            for (int c = 0; c <= lastCol; c++)
            {
                target.SetColumnWidth(c, source.GetColumnWidth(c));
                target.SetColumnHidden(c, source.IsColumnHidden(c));
            }
            foreach (CellRangeAddress merged in source.MergedRegions)
                target.AddMergedRegion(merged.Copy());
        }

        internal static void CopyRange(Range source, Range target, PasteOptions options)
        {
            ISheet from = source.Worksheet.Sheet;
            ISheet to = target.Worksheet.Sheet;
            // Where each source row and column lands (-1: left out as hidden).
            int[] rowMap = Map(source.FirstRow, source.RowCount, target.FirstRow, r => options.OnlyVisibleCells && from.GetRow(r) != null && from.GetRow(r).ZeroHeight);
            int[] colMap = Map(source.FirstColumn, source.ColumnCount, target.FirstColumn, c => options.OnlyVisibleCells && from.IsColumnHidden(c));
            CellCopier copier = new CellCopier(from.Workbook, to.Workbook);
            for (int r = 0; r < rowMap.Length; r++)
            {
                if (rowMap[r] < 0)
                    continue;
                IRow row = from.GetRow(source.FirstRow + r);
                for (int c = 0; c < colMap.Length; c++)
                {
                    if (colMap[c] < 0)
                        continue;
                    ICell cell = row == null ? null : row.GetCell(source.FirstColumn + c);
                    if (options.SkipBlanks && (cell == null || cell.CellType == CellType.Blank))
                        continue;
                    IRow newRow = to.GetRow(rowMap[r]);
                    ICell old = newRow == null ? null : newRow.GetCell(colMap[c]);
                    if (cell == null)
                    {
                        if (old != null)
                            newRow.RemoveCell(old);
                        continue;
                    }
                    newRow = newRow ?? to.CreateRow(rowMap[r]);
                    copier.CopyCell(cell, old ?? newRow.CreateCell(colMap[c]));
                }
            }
            foreach (CellRangeAddress merged in from.MergedRegions)
            {
                int r0 = merged.FirstRow - source.FirstRow, r1 = merged.LastRow - source.FirstRow;
                int c0 = merged.FirstColumn - source.FirstColumn, c1 = merged.LastColumn - source.FirstColumn;
                if (r0 < 0 || c0 < 0 || r1 >= rowMap.Length || c1 >= colMap.Length || rowMap[r0] < 0 || rowMap[r1] < 0 || colMap[c0] < 0 || colMap[c1] < 0)
                    continue;
                CellRangeAddress area = new CellRangeAddress(rowMap[r0], rowMap[r1], colMap[c0], colMap[c1]);
                if (area.NumberOfCells > 1)
                    to.AddMergedRegion(area);
            }
        }

        private static int[] Map(int first, int count, int targetFirst, Func<int, bool> hidden)
        {
            int[] map = new int[count];
            int next = targetFirst;
            for (int i = 0; i < count; i++)
                map[i] = hidden(first + i) ? -1 : next++;
            return map;
        }

        private void CopyCell(ICell cell, ICell target)
        {
            target.CellStyle = this.Style(cell.CellStyle);
            switch (cell.CellType)
            {
                case CellType.Formula:
                    try
                    {
                        target.SetCellFormula(this.Formula(cell, target.RowIndex - cell.RowIndex, target.ColumnIndex - cell.ColumnIndex));
                    }
                    catch (Exception)
                    {
                        // A formula the target workbook cannot hold (e.g. naming a sheet it lacks) keeps its last result.
                        CopyValue(cell, target, cell.CachedFormulaResultType);
                    }
                    break;
                default:
                    CopyValue(cell, target, cell.CellType);
                    break;
            }
        }

        /// <summary>
        /// The formula with its relative references moved by the distance the cell is copied. A formula naming another
        /// sheet or a defined name cannot go to another workbook (CopyCell then keeps its last result).
        /// </summary>
        private string Formula(ICell cell, int rows, int columns)
        {
            bool across = this.from != this.to;
            if (rows == 0 && columns == 0 && !across)
                return cell.CellFormula;
            IFormulaParsingWorkbook parsing;
            IFormulaRenderingWorkbook rendering;
            HSSFWorkbook hssf = this.from as HSSFWorkbook;
            if (hssf != null)
            {
                HSSFEvaluationWorkbook book = HSSFEvaluationWorkbook.Create(hssf);
                parsing = book;
                rendering = book;
            }
            else
            {
                XSSFEvaluationWorkbook book = XSSFEvaluationWorkbook.Create((XSSFWorkbook)this.from);
                parsing = book;
                rendering = book;
            }
            Ptg[] ptgs = FormulaParser.Parse(cell.CellFormula, parsing, FormulaType.Cell, this.from.GetSheetIndex(cell.Sheet));
            foreach (Ptg ptg in ptgs)
            {
                if (across && (ptg is IExternSheetReferenceToken || ptg is Pxg || ptg is NamePtg || ptg is NameXPtg))
                    throw new NotSupportedException("The formula refers outside its sheet.");
                RefPtgBase cellRef = ptg as RefPtgBase;
                AreaPtgBase area = ptg as AreaPtgBase;
                if (cellRef != null)
                {
                    if (cellRef.IsRowRelative)
                        cellRef.Row += rows;
                    if (cellRef.IsColRelative)
                        cellRef.Column += columns;
                }
                else if (area != null)
                {
                    if (area.IsFirstRowRelative)
                        area.FirstRow += rows;
                    if (area.IsLastRowRelative)
                        area.LastRow += rows;
                    if (area.IsFirstColRelative)
                        area.FirstColumn += columns;
                    if (area.IsLastColRelative)
                        area.LastColumn += columns;
                }
            }
            return FormulaRenderer.ToFormulaString(rendering, ptgs);
        }

        private static void CopyValue(ICell cell, ICell target, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric:
                    target.SetCellValue(cell.NumericCellValue);
                    break;
                case CellType.String:
                    target.SetCellValue(cell.StringCellValue);
                    break;
                case CellType.Boolean:
                    target.SetCellValue(cell.BooleanCellValue);
                    break;
                case CellType.Error:
                    target.SetCellErrorValue(cell.ErrorCellValue);
                    break;
                default:
                    target.SetBlank();
                    break;
            }
        }

        /// <summary>
        /// The target workbook's style for a source style: the same one within a workbook, a clone across workbooks of one
        /// kind, and the main properties taken over between .xls and .xlsx.
        /// </summary>
        private ICellStyle Style(ICellStyle style)
        {
            if (this.from == this.to)
                return style;
            ICellStyle copy;
            if (this.styles.TryGetValue(style.Index, out copy))
                return copy;
            copy = this.to.CreateCellStyle();
            if (this.from.GetType() == this.to.GetType())
            {
                copy.CloneStyleFrom(style);
            }
            else
            {
                copy.Alignment = style.Alignment;
                copy.VerticalAlignment = style.VerticalAlignment;
                copy.WrapText = style.WrapText;
                copy.Indention = style.Indention;
                copy.Rotation = style.Rotation;
                copy.BorderLeft = style.BorderLeft;
                copy.BorderRight = style.BorderRight;
                copy.BorderTop = style.BorderTop;
                copy.BorderBottom = style.BorderBottom;
                copy.LeftBorderColor = style.LeftBorderColor;
                copy.RightBorderColor = style.RightBorderColor;
                copy.TopBorderColor = style.TopBorderColor;
                copy.BottomBorderColor = style.BottomBorderColor;
                copy.FillPattern = style.FillPattern;
                copy.FillForegroundColor = style.FillForegroundColor;
                copy.FillBackgroundColor = style.FillBackgroundColor;
                copy.DataFormat = this.to.CreateDataFormat().GetFormat(style.GetDataFormatString());
                IFont font = style.GetFont(this.from);
                IFont newFont = this.to.CreateFont();
                newFont.FontName = font.FontName;
                newFont.FontHeight = font.FontHeight;
                newFont.IsBold = font.IsBold;
                newFont.IsItalic = font.IsItalic;
                newFont.IsStrikeout = font.IsStrikeout;
                newFont.Underline = font.Underline;
                newFont.Color = font.Color;
                copy.SetFont(newFont);
            }
            this.styles.Add(style.Index, copy);
            return copy;
        }
    }
}
