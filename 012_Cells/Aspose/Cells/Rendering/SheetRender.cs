namespace Aspose.Cells.Rendering
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Aspose.Cells.Drawing;
    using NPOI.SS.UserModel;
    using NPOI.XSSF.UserModel;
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
            Range used = worksheet.Cells.MaxDisplayRange;
            if (used == null && !this.options.OutputBlankPageWhenNothingToPrint)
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
                if (this.options.AllColumnsInOnePagePerSheet && !this.options.OnePagePerSheet && used != null)
                {
                    this.pdf = ColumnsWidePdf(copy, used, file);
                    File.WriteAllBytes(file, this.pdf);
                }
                this.pageCount = OfficeTools.PdfPageCount(file);
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }

        /// <summary>
        /// The sheet laid out again on pages as high as those of the paper layout (its PDF in paperPdf) and as wide as
        /// the columns LibreOffice prints (from A to the last used one) with the side margins. LibreOffice takes such a page from the paperWidth and paperHeight
        /// of the .xlsx page setup, which NPOI does not write: they are put into the sheet's XML.
        /// </summary>
        private static byte[] ColumnsWidePdf(IWorkbook copy, Range used, string paperPdf)
        {
            Match size = Regex.Match(OfficeTools.Run("pdfinfo", OfficeTools.Quote(paperPdf), 60000), @"^Page size:\s+[\d.]+ x ([\d.]+)", RegexOptions.Multiline);
            double height = double.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture);
            ISheet sheet = copy.GetSheetAt(0);
            double width = (sheet.GetMargin(MarginType.LeftMargin) + sheet.GetMargin(MarginType.RightMargin)) * 72;
            for (int c = 0; c < used.FirstColumn + used.ColumnCount; c++)
                width += sheet.IsColumnHidden(c) ? 0 : sheet.GetColumnWidthInPixels(c) * 72 / 96;
            sheet.PrintSetup.Landscape = false;
            byte[] xlsx = copy is XSSFWorkbook ? Workbook.ToBytes(copy) : Workbook.Export(copy, "xlsx");
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(xlsx, 0, xlsx.Length);
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Update, true))
                {
                    ZipArchiveEntry entry = zip.Entries.First(e => e.FullName.StartsWith("xl/worksheets/sheet", StringComparison.Ordinal));
                    string xml;
                    using (StreamReader reader = new StreamReader(entry.Open()))
                        xml = reader.ReadToEnd();
                    string name = entry.FullName;
                    entry.Delete();
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write(xml.Replace("<pageSetup ", string.Format(CultureInfo.InvariantCulture, "<pageSetup paperWidth=\"{0:0.##}mm\" paperHeight=\"{1:0.##}mm\" ",
                            width * 25.4 / 72, height * 25.4 / 72)));
                }
                return Workbook.Export(ms.ToArray(), ".xlsx", "pdf");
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
