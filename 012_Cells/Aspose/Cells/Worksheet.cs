namespace Aspose.Cells
{
    using NPOI.SS.UserModel;

    public class Worksheet
    {
        internal readonly Workbook Workbook;
        internal readonly ISheet Sheet;

        internal Worksheet(Workbook workbook, ISheet sheet)
        {
            this.Workbook = workbook;
            this.Sheet = sheet;
        }

        public string Name
        {
            get { return this.Sheet.SheetName; }
            set { this.Workbook.Book.SetSheetName(this.Index, value); }
        }

        public Cells Cells
        {
            get { return new Cells(this); }
        }

        public PageSetup PageSetup
        {
            get { return new PageSetup(this.Sheet); }
        }

        internal int Index
        {
            get { return this.Workbook.Book.GetSheetIndex(this.Sheet); }
        }

        /// <summary>
        /// Replaces this sheet's content (cells, formats, merged areas, column widths, row heights) by the source sheet's.
        /// </summary>
        public void Copy(Worksheet sourceSheet)
        {
            if (sourceSheet.Sheet == this.Sheet)
                return;
            CellCopier.CopySheet(sourceSheet.Sheet, this.Sheet);
        }
    }
}
