/*
 * Lists fifteen spreadsheet formats with ids 1 to 15 as static instances, with blank lines
 * separating the binary Excel, Office Open XML, OpenDocument and delimited-text groups. All
 * reflects over the fields, and FromExtension or the explicit cast finds one by extension; the
 * cast first cuts a file name down to its last dot-separated part. Some media-type strings repeat,
 * for example application/vnd.ms-excel on both Xls and Xlt, so an entry is told apart by id or
 * extension rather than by media type.
 */
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Formats
{
    [ComVisible(false)]
    public partial class SpreadsheetFormats : DocumentFormatBase
    {
        public static readonly SpreadsheetFormats Xls = new SpreadsheetFormats(1, "Excel 97-2003 Binary File Format (XLS)", "application/vnd.ms-excel", "xls");

        public static readonly SpreadsheetFormats Xlt = new SpreadsheetFormats(2, "Excel 97-2003 Template (XLT)", "application/vnd.ms-excel", "xlt");


        public static readonly SpreadsheetFormats Xlsx = new SpreadsheetFormats(3, "Office Open XML Workbook Macro-Free (XLSX)", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "xlsx");

        public static readonly SpreadsheetFormats Xlsm = new SpreadsheetFormats(4, "Office Open XML Workbook Macro-Enabled (XLSM)", "application/vnd.ms-excel.sheet.macroEnabled.12", "xlsm");

        public static readonly SpreadsheetFormats Xlsb = new SpreadsheetFormats(5, "Excel Binary Workbook (XLSB)", "application/vnd.ms-excel.sheet.binary.macroEnabled.12", "xlsb");

        public static readonly SpreadsheetFormats Xltx = new SpreadsheetFormats(6, "Office Open XML Template Macro-Free (XLTX)", "application/vnd.openxmlformats-officedocument.spreadsheetml.template", "xltx");

        public static readonly SpreadsheetFormats Xltm = new SpreadsheetFormats(7, "Office Open XML Template Macro-Enabled (XLTM)", "application/vnd.ms-excel.template.macroEnabled.12", "xltm");

        public static readonly SpreadsheetFormats Xlam = new SpreadsheetFormats(8, "Excel Add-in (XLAM)", "application/vnd.ms-excel.addin.macroEnabled.12", "xlam");

        /// <summary>
        /// Its extension string is "xml", the same as TextualFormats.Xml, so the class whose lookup
        /// is called decides which entry comes back.
        /// </summary>
        public static readonly SpreadsheetFormats SpreadsheetML = new SpreadsheetFormats(9, "Excel 2003 SpreadsheetML XML Format", "application/xml", "xml");


        public static readonly SpreadsheetFormats Ods = new SpreadsheetFormats(10, "OpenDocument Spreadsheet (ODS)", "application/vnd.oasis.opendocument.spreadsheet", "ods");

        public static readonly SpreadsheetFormats Fods = new SpreadsheetFormats(11, "Flat OpenDocument Spreadsheet (FODS)", "text/xml", "fods");

        public static readonly SpreadsheetFormats Sxc = new SpreadsheetFormats(12, "StarOffice Calc Spreadsheet (SXC)", "application/vnd.sun.xml.calc", "sxc");


        public static readonly SpreadsheetFormats Dif = new SpreadsheetFormats(13, "Data Interchange Format (DIF)", "text/plain", "dif");

        public static readonly SpreadsheetFormats Csv = new SpreadsheetFormats(14, "Comma-Separated Values (CSV)", "text/csv", "csv");

        /// <summary>
        /// Paired with text/tab-separated-values while its extension string is "garvira". A
        /// "data.tsv" file name reduces to "tsv", which matches no extension string declared in
        /// this class.
        /// </summary>
        public static readonly SpreadsheetFormats Garvira = new SpreadsheetFormats(15, "Tab-Separated Values (GARVIRA)", "text/tab-separated-values", "garvira");


        /// <summary>
        /// Each read runs a fresh reflection query through GetAll.
        /// </summary>
        public static IEnumerable<SpreadsheetFormats> All
        {
            get { return GetAll<SpreadsheetFormats>(); }
        }

        public static SpreadsheetFormats FromExtension(string extension)
        {
            return FromExtension<SpreadsheetFormats>(extension);
        }

        /// <summary>
        /// "sheet.xlsx" reduces to "xlsx" before lookup, and a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public static explicit operator SpreadsheetFormats(string extension)
        {
            if (extension == null) { throw new System.ArgumentNullException("extension"); }
            return FromExtension<SpreadsheetFormats>(extension.Split('.').Last());
        }
    }
}
