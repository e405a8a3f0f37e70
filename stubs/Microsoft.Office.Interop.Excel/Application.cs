// Stand-in for Excel's application object: no Excel runs; workbooks are read and written with NPOI.
using System.IO;
using System.Runtime.InteropServices;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        bool DisplayAlerts { get; set; }
        bool AlertBeforeOverwriting { get; set; }
        Workbooks Workbooks { get; }
        void Quit();
    }

    [Guid("00024500-0000-0000-C000-000000000046"), ProgId("Excel.Application"), ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass : Application
    {
        public bool DisplayAlerts { get; set; } = true;
        public bool AlertBeforeOverwriting { get; set; } = true;
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
            Workbooks.list.Clear();
        }
    }

    public class Workbooks
    {
        internal readonly System.Collections.Generic.List<Workbook> list = new System.Collections.Generic.List<Workbook>();

        public int Count => list.Count;

        /// <summary>Reads an .xls or .xlsx file into memory; the file itself is left as it is.</summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
            object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter,
            object AddToMru, object Local, object CorruptLoad)
        {
            IWorkbook book;
            using (FileStream stream = new FileStream(Tools.LocalPath(Filename), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                book = WorkbookFactory.Create(stream);
            }
            Workbook workbook = new Workbook(this, book);
            list.Add(workbook);
            return workbook;
        }

        /// <summary>A new workbook is an Excel 97-2003 workbook holding one sheet, Sheet1.</summary>
        public Workbook Add(object Template)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");
            Workbook workbook = new Workbook(this, book);
            list.Add(workbook);
            return workbook;
        }
    }

    public enum XlPasteType
    {
        xlPasteAll = -4104,
    }

    public enum XlPasteSpecialOperation
    {
        xlPasteSpecialOperationNone = -4142,
    }

    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143,
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
    }

    internal static class Tools
    {
        /// <summary>Windows paths from the callers, with backslashes, name files here with slashes.</summary>
        internal static string LocalPath(object path)
        {
            string text = path.ToString();
            return Path.DirectorySeparatorChar == '/' ? text.Replace('\\', '/') : text;
        }
    }
}
