namespace Aspose.Cells.Rendering
{
    using System;
    using System.IO;
    using Aspose.Cells.Drawing;
    using NPOI.SS.UserModel;
    using StandIns;

    /// <summary>
    /// Lays one sheet out in pages (LibreOffice headless, PDF) and renders a page as an image (poppler's pdftocairo).
    /// </summary>
    public class SheetRender
    {
        private const int Resolution = 96;

        private readonly ImageOrPrintOptions options;
        private readonly byte[] pdf;
        private readonly int pageCount;

        public SheetRender(Worksheet worksheet, ImageOrPrintOptions options)
        {
            this.options = options ?? new ImageOrPrintOptions();
            if (worksheet.Cells.MaxDisplayRange == null && !this.options.OutputBlankPageWhenNothingToPrint)
                return;
            // A copy of the workbook that holds only this sheet.
            IWorkbook copy = worksheet.Workbook.CloneBook();
            int index = worksheet.Index;
            for (int i = copy.NumberOfSheets - 1; i >= 0; i--)
            {
                if (i != index)
                    copy.RemoveSheetAt(i);
            }
            copy.SetSheetHidden(0, SheetState.Visible);
            copy.SetActiveSheet(0);
            copy.SetSelectedTab(0);
            if (this.options.AllColumnsInOnePagePerSheet && !this.options.OnePagePerSheet)
                Workbook.FitColumnsToPage(copy.GetSheetAt(0));
            this.pdf = Workbook.Export(copy, this.options.OnePagePerSheet ? Workbook.SinglePageSheetsPdf : "pdf");
            string dir = OfficeTools.NewTempFolder();
            try
            {
                string file = Path.Combine(dir, "sheet.pdf");
                File.WriteAllBytes(file, this.pdf);
                this.pageCount = OfficeTools.PdfPageCount(file);
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }

        public int PageCount
        {
            get { return this.pageCount; }
        }

        public void ToImage(int pageIndex, string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
                this.ToImage(pageIndex, fs);
        }

        public void ToImage(int pageIndex, Stream stream)
        {
            if (pageIndex < 0 || pageIndex >= this.pageCount)
                throw new ArgumentOutOfRangeException("pageIndex", "The sheet has " + this.pageCount + " page(s).");
            string dir = OfficeTools.NewTempFolder();
            try
            {
                string file = Path.Combine(dir, "sheet.pdf");
                File.WriteAllBytes(file, this.pdf);
                OfficeTools.PdfPageToImage(file, pageIndex, this.options.ImageType == ImageType.Jpeg, Resolution, this.options.Quality, this.options.Transparent, stream);
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }
    }
}
