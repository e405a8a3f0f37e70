namespace Aspose.Cells
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using NPOI.SS.UserModel;

    /// <summary>
    /// The sheets of a workbook, in workbook order.
    /// </summary>
    public class WorksheetCollection : IEnumerable
    {
        private readonly Workbook workbook;
        private readonly Dictionary<ISheet, Worksheet> wrappers = new Dictionary<ISheet, Worksheet>();

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return this.workbook.Book.NumberOfSheets; }
        }

        public Worksheet this[int index]
        {
            get { return this.Wrap(this.workbook.Book.GetSheetAt(index)); }
        }

        /// <summary>
        /// Adds a sheet named SheetN at the end and returns its index.
        /// </summary>
        public int Add()
        {
            int n = this.Count + 1;
            while (this.workbook.Book.GetSheet("Sheet" + n.ToString(CultureInfo.InvariantCulture)) != null)
                n++;
            this.workbook.Book.CreateSheet("Sheet" + n.ToString(CultureInfo.InvariantCulture));
            return this.Count - 1;
        }

        public Worksheet Add(string sheetName)
        {
            return this.Wrap(this.workbook.Book.CreateSheet(sheetName));
        }

        public Worksheet Insert(int index, SheetType type, string sheetName)
        {
            ISheet sheet = this.workbook.Book.CreateSheet(sheetName);
            this.workbook.Book.SetSheetOrder(sheet.SheetName, index);
            return this.Wrap(sheet);
        }

        public void RemoveAt(int index)
        {
            ISheet sheet = this.workbook.Book.GetSheetAt(index);
            this.workbook.Book.RemoveSheetAt(index);
            this.wrappers.Remove(sheet);
        }

        public void Clear()
        {
            while (this.Count > 0)
                this.RemoveAt(this.Count - 1);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < this.Count; i++)
                yield return this[i];
        }

        private Worksheet Wrap(ISheet sheet)
        {
            Worksheet w;
            if (!this.wrappers.TryGetValue(sheet, out w))
            {
                w = new Worksheet(this.workbook, sheet);
                this.wrappers.Add(sheet, w);
            }
            return w;
        }
    }
}
