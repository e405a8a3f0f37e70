namespace Aspose.Cells
{
    using System;
    using System.IO;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using NPOI.XSSF.UserModel;
    using StandIns;

    /// <summary>
    /// A workbook: the NPOI workbook model (.xls, .xlsx); other spreadsheet formats are read and written through
    /// LibreOffice headless, which also lays the sheets out as PDF.
    /// </summary>
    public class Workbook : IDisposable
    {
        internal const string SinglePageSheetsPdf = "pdf:calc_pdf_Export:{\"SinglePageSheets\":{\"type\":\"boolean\",\"value\":\"true\"}}";

        internal IWorkbook Book;
        private readonly WorksheetCollection worksheets;

        /// <summary>
        /// A new .xlsx workbook with one empty sheet.
        /// </summary>
        public Workbook()
        {
            this.Book = new XSSFWorkbook();
            this.Book.CreateSheet("Sheet1");
            this.worksheets = new WorksheetCollection(this);
        }

        public Workbook(string file) : this(file, null)
        {
        }

        /// <summary>
        /// Opens a workbook file; an encrypted one needs LoadOptions.Password.
        /// </summary>
        public Workbook(string file, LoadOptions loadOptions)
        {
            byte[] data = File.ReadAllBytes(file);
            string password = loadOptions == null ? null : loadOptions.Password;
            try
            {
                // Without a password NPOI reads an .xls whole; the lazy reader of the password form fails to write it again.
                this.Book = password == null ? WorkbookFactory.Create(new MemoryStream(data)) : WorkbookFactory.Create(new MemoryStream(data), password, false);
            }
            catch (Exception) when (data.Length > 0 && !FileFormatUtil.IsEncrypted(new MemoryStream(data)))
            {
                // Not an .xls/.xlsx that NPOI reads (.csv, .ods, .xlsb, ...): LibreOffice turns it into .xlsx.
                string dir = OfficeTools.NewTempFolder();
                try
                {
                    string source = Path.Combine(dir, "book" + Path.GetExtension(file));
                    File.WriteAllBytes(source, data);
                    string outDir = Path.Combine(dir, "out");
                    Directory.CreateDirectory(outDir);
                    this.Book = new XSSFWorkbook(new MemoryStream(File.ReadAllBytes(OfficeTools.Convert(source, "xlsx", outDir))));
                }
                finally
                {
                    OfficeTools.DeleteFolder(dir);
                }
            }
            this.worksheets = new WorksheetCollection(this);
        }

        public WorksheetCollection Worksheets
        {
            get { return this.worksheets; }
        }

        /// <summary>
        /// Saves in the format of the file name's extension: .xls and .xlsx directly when the workbook is of that kind,
        /// any other (.pdf, .ods, .csv, ...) through LibreOffice.
        /// </summary>
        public void Save(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            if (ext == NativeExtension(this.Book))
            {
                File.WriteAllBytes(fileName, ToBytes(this.Book));
                return;
            }
            File.WriteAllBytes(fileName, Export(this.Book, ext == ".pdf" ? "pdf" : ext.TrimStart('.')));
        }

        /// <summary>
        /// Saves the workbook as PDF (LibreOffice's layout of the sheets).
        /// </summary>
        public void Save(Stream stream, PdfSaveOptions saveOptions)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            IWorkbook copy = this.CloneBook();
            bool singlePage = saveOptions != null && saveOptions.OnePagePerSheet;
            if (saveOptions != null && saveOptions.AllColumnsInOnePagePerSheet && !singlePage)
            {
                for (int i = 0; i < copy.NumberOfSheets; i++)
                    FitColumnsToPage(copy.GetSheetAt(i));
            }
            byte[] pdf = Export(copy, singlePage ? SinglePageSheetsPdf : "pdf");
            stream.Write(pdf, 0, pdf.Length);
        }

        public void Dispose()
        {
            if (this.Book != null)
                this.Book.Close();
        }

        internal IWorkbook CloneBook()
        {
            return WorkbookFactory.Create(new MemoryStream(ToBytes(this.Book)));
        }

        internal static void FitColumnsToPage(ISheet sheet)
        {
            sheet.FitToPage = true;
            sheet.PrintSetup.FitWidth = 1;
            sheet.PrintSetup.FitHeight = 0;
        }

        internal static string NativeExtension(IWorkbook book)
        {
            return book is HSSFWorkbook ? ".xls" : ".xlsx";
        }

        internal static byte[] ToBytes(IWorkbook book)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                book.Write(ms, true);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Converts a workbook with LibreOffice headless (format as soffice --convert-to takes it).
        /// </summary>
        internal static byte[] Export(IWorkbook book, string format)
        {
            return Export(ToBytes(book), NativeExtension(book), format);
        }

        /// <summary>
        /// Converts workbook bytes of the kind the extension names with LibreOffice headless.
        /// </summary>
        internal static byte[] Export(byte[] book, string extension, string format)
        {
            string dir = OfficeTools.NewTempFolder();
            try
            {
                string source = Path.Combine(dir, "book" + extension);
                File.WriteAllBytes(source, book);
                string outDir = Path.Combine(dir, "out");
                Directory.CreateDirectory(outDir);
                return File.ReadAllBytes(OfficeTools.Convert(source, format, outDir));
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }
    }
}
