// Stand-in for Excel's workbook, sheets and worksheet: wrappers over an NPOI workbook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        readonly Workbooks owner;
        internal readonly IWorkbook book;

        internal Workbook(Workbooks owner, IWorkbook book)
        {
            this.owner = owner;
            this.book = book;
            Worksheets = new Sheets(this);
        }

        public Sheets Worksheets { get; }

        readonly Dictionary<Tuple<IWorkbook, short>, ICellStyle> styles = new Dictionary<Tuple<IWorkbook, short>, ICellStyle>();

        /// <summary>This workbook's copy of a cell style of another workbook. Between .xls and .xlsx the number
        /// format, alignment, borders and font are copied, not the colours.</summary>
        internal ICellStyle Style(ICellStyle style, IWorkbook from)
        {
            if (from == book)
            {
                return style;
            }
            Tuple<IWorkbook, short> key = Tuple.Create(from, style.Index);
            if (!styles.TryGetValue(key, out ICellStyle copy))
            {
                copy = book.CreateCellStyle();
                if (from.GetType() == book.GetType())
                {
                    copy.CloneStyleFrom(style);
                }
                else
                {
                    copy.DataFormat = book.CreateDataFormat().GetFormat(style.GetDataFormatString());
                    copy.Alignment = style.Alignment;
                    copy.VerticalAlignment = style.VerticalAlignment;
                    copy.WrapText = style.WrapText;
                    copy.Indention = style.Indention;
                    copy.BorderLeft = style.BorderLeft;
                    copy.BorderRight = style.BorderRight;
                    copy.BorderTop = style.BorderTop;
                    copy.BorderBottom = style.BorderBottom;
                    IFont font = style.GetFont(from), newFont = book.CreateFont();
                    newFont.FontName = font.FontName;
                    newFont.FontHeight = font.FontHeight;
                    newFont.IsBold = font.IsBold;
                    newFont.IsItalic = font.IsItalic;
                    newFont.Underline = font.Underline;
                    newFont.IsStrikeout = font.IsStrikeout;
                    copy.SetFont(newFont);
                }
                styles.Add(key, copy);
            }
            return copy;
        }

        public object ActiveSheet => new Worksheet(this, book.GetSheetAt(book.ActiveSheetIndex));

        /// <summary>FileFormat xlWorkbookNormal writes the Excel 97-2003 format; a missing FileFormat keeps the workbook's own.</summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage,
            object TextVisualLayout, object Local)
        {
            if (FileFormat is XlFileFormat format && format == XlFileFormat.xlWorkbookNormal && !(book is HSSFWorkbook))
            {
                throw new NotSupportedException("Only an Excel 97-2003 workbook is saved in that format here.");
            }
            using (FileStream stream = new FileStream(Tools.LocalPath(Filename), FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
        }

        /// <summary>Changes are never saved on close here (callers save with SaveAs first).</summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            owner.list.Remove(this);
            book.Close();
        }
    }

    public class Sheets : IEnumerable
    {
        readonly Workbook owner;

        internal Sheets(Workbook owner)
        {
            this.owner = owner;
        }

        public int Count => owner.book.NumberOfSheets;

        /// <summary>Index is a number counting from 1 or a sheet's name.</summary>
        public object this[object Index]
        {
            get
            {
                ISheet sheet = Index is string name ? owner.book.GetSheet(name) : owner.book.GetSheetAt(Convert.ToInt32(Index) - 1);
                return new Worksheet(owner, sheet ?? throw new ArgumentException("No sheet has this name.", nameof(Index)));
            }
        }

        /// <summary>Adds one sheet, before Before or after After (else before the active sheet), and makes it active.</summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            IWorkbook book = owner.book;
            int position = After is Worksheet after ? book.GetSheetIndex(after.sheet) + 1
                : Before is Worksheet before ? book.GetSheetIndex(before.sheet) : book.ActiveSheetIndex;
            int number = book.NumberOfSheets + 1;
            while (book.GetSheet("Sheet" + number) != null)
            {
                number++;
            }
            ISheet sheet = book.CreateSheet("Sheet" + number);
            book.SetSheetOrder(sheet.SheetName, position);
            book.SetActiveSheet(position);
            book.SetSelectedTab(position);
            return new Worksheet(owner, sheet);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 1; i <= Count; i++)
            {
                yield return this[i];
            }
        }
    }

    public class Worksheet
    {
        internal readonly Workbook owner;
        internal readonly ISheet sheet;

        internal Worksheet(Workbook owner, ISheet sheet)
        {
            this.owner = owner;
            this.sheet = sheet;
        }

        public string Name
        {
            get { return sheet.SheetName; }
            set { owner.book.SetSheetName(owner.book.GetSheetIndex(sheet), value); }
        }

        /// <summary>From the first to the last row and column that hold a cell; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                int firstRow = int.MaxValue, lastRow = -1, firstColumn = int.MaxValue, lastColumn = -1;
                foreach (IRow row in sheet)
                {
                    firstRow = Math.Min(firstRow, row.RowNum);
                    lastRow = Math.Max(lastRow, row.RowNum);
                    if (row.LastCellNum > 0)
                    {
                        firstColumn = Math.Min(firstColumn, row.FirstCellNum);
                        lastColumn = Math.Max(lastColumn, row.LastCellNum - 1);
                    }
                }
                return lastRow < 0 ? new Range(this, 0, 0, 0, 0)
                    : new Range(this, firstRow, lastColumn < 0 ? 0 : firstColumn, lastRow, lastColumn < 0 ? 0 : lastColumn);
            }
        }

        public Range Cells => new Range(this, 0, 0, owner.book.SpreadsheetVersion.LastRowIndex, owner.book.SpreadsheetVersion.LastColumnIndex);

        internal static int Number(object index)
        {
            return index == null || index == Missing.Value ? 1 : Convert.ToInt32(index);
        }
    }
}
