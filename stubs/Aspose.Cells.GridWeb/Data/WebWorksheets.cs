// Stand-in for the web grid's sheet collection: sheets of text cells, read from and written to Excel files through NPOI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Aspose.Cells.GridWeb.Data
{
    public class WebWorksheet
    {
        internal WebWorksheets Owner;
        private string name;
        internal Dictionary<(int Row, int Column), string> Cells = new Dictionary<(int, int), string>();

        public string Name
        {
            get { return name; }
            set
            {
                WebWorksheet same = Owner == null ? null : Owner.Find(value);
                if (same != null && same != this)
                    throw new ArgumentException("A sheet named \"" + value + "\" already exists.");
                name = value;
            }
        }

        public Hyperlinks Hyperlinks { get; private set; } = new Hyperlinks();

        internal WebWorksheet Copy(string newName)
        {
            WebWorksheet copy = new WebWorksheet { name = newName, Cells = new Dictionary<(int, int), string>(Cells) };
            foreach (Hyperlink l in Hyperlinks.Items)
                copy.Hyperlinks.Items.Add(l.Clone());
            return copy;
        }
    }

    public class WebWorksheets : IEnumerable<WebWorksheet>
    {
        private readonly List<WebWorksheet> sheets = new List<WebWorksheet>();
        private int activeSheetIndex;

        public int Count { get { return sheets.Count; } }
        public WebWorksheet this[int index] { get { return sheets[index]; } }

        public int ActiveSheetIndex
        {
            get { return Math.Max(0, Math.Min(activeSheetIndex, sheets.Count - 1)); }
            set
            {
                if (value < 0 || value >= sheets.Count) throw new ArgumentOutOfRangeException("value");
                activeSheetIndex = value;
            }
        }

        public void Clear() { sheets.Clear(); activeSheetIndex = 0; }

        public WebWorksheet Add() { return Add(NewName("Sheet", 1, "")); }

        public WebWorksheet Add(string name)
        {
            WebWorksheet sheet = new WebWorksheet { Name = name };
            return Insert(sheet);
        }

        public WebWorksheet AddCopy(int index)
        {
            WebWorksheet source = sheets[index];
            return Insert(source.Copy(NewName(source.Name + " (", 2, ")")));
        }

        public void RemoveAt(int index)
        {
            sheets[index].Owner = null;
            sheets.RemoveAt(index);
            if (activeSheetIndex > index || activeSheetIndex >= sheets.Count) activeSheetIndex = Math.Max(0, activeSheetIndex - 1);
        }

        public void ImportExcelFile(string fileName)
        {
            IWorkbook book;
            using (FileStream fs = File.OpenRead(fileName))
                book = WorkbookFactory.Create(fs);
            IFormulaEvaluator evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
            DataFormatter formatter = new DataFormatter(CultureInfo.InvariantCulture);
            Clear();
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                ISheet source = book.GetSheetAt(i);
                WebWorksheet sheet = Add(source.SheetName);
                foreach (IRow row in source)
                    foreach (ICell cell in row)
                    {
                        string text = formatter.FormatCellValue(cell, evaluator);
                        if (text.Length > 0) sheet.Cells[(cell.RowIndex, cell.ColumnIndex)] = text;
                    }
            }
            activeSheetIndex = book.ActiveSheetIndex;
        }

        public void SaveToExcelFile(string fileName)
        {
            IWorkbook book = string.Equals(Path.GetExtension(fileName), ".xls", StringComparison.OrdinalIgnoreCase)
                ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            foreach (WebWorksheet sheet in sheets)
            {
                ISheet target = book.CreateSheet(sheet.Name);
                foreach (KeyValuePair<(int Row, int Column), string> c in sheet.Cells)
                {
                    ICell cell = (target.GetRow(c.Key.Row) ?? target.CreateRow(c.Key.Row)).CreateCell(c.Key.Column);
                    double number;
                    if (double.TryParse(c.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) cell.SetCellValue(number);
                    else cell.SetCellValue(c.Value);
                }
            }
            book.SetActiveSheet(ActiveSheetIndex);
            using (FileStream fs = File.Create(fileName))
                book.Write(fs);
        }

        public IEnumerator<WebWorksheet> GetEnumerator() { return sheets.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal WebWorksheet Find(string name)
        {
            return sheets.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private WebWorksheet Insert(WebWorksheet sheet)
        {
            if (Find(sheet.Name) != null) throw new ArgumentException("A sheet named \"" + sheet.Name + "\" already exists.");
            sheet.Owner = this;
            sheets.Add(sheet);
            return sheet;
        }

        private string NewName(string prefix, int first, string suffix)
        {
            int n = first;
            while (Find(prefix + n + suffix) != null) n++;
            return prefix + n + suffix;
        }
    }
}
