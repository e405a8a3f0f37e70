using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    using System;
    using System.Runtime.InteropServices;

    using GalnoRas.Conversion.Options.Convert;

    /// <summary>
    /// Spreadsheet formats
    /// </summary>
    /// <remarks>https://www.loc.gov/preservation/digital/formats/fdd/fdd000448.shtml#notes</remarks>
    /// <seealso cref="GalnoRas.Conversion.FileTypes.FileType" />
    [Serializable]
    [ComVisible(false)]
    public sealed partial class SpreadsheetFileType : FileType
    {
        /// <summary>
        /// MS Excel xls format
        /// </summary>
        public static readonly SpreadsheetFileType Xls = new SpreadsheetFileType("xls", "Excel Spreadsheet");

        /// <summary>
        /// MS Excel 2007+ format (xlsx)
        /// </summary>
        public static readonly SpreadsheetFileType Xlsx =
            new SpreadsheetFileType("xlsx", "Microsoft Excel Open XML Spreadsheet");
        
        /// <summary>
        /// Excel Macro-Enabled Worksheet (.xlsm)
        /// </summary>
        public static readonly SpreadsheetFileType Xlsm =
            new SpreadsheetFileType("xlsm", "Excel Open XML Macro-Enabled Spreadsheet");

        /// <summary>
        /// MS Excel binary format (xlsb)
        /// </summary>
        public static readonly SpreadsheetFileType Xlsb = new SpreadsheetFileType("xlsb", "Excel Binary Spreadsheet");

        /// <summary>
        /// OpenOffice.org ODF Spreadsheet
        /// </summary>
        public static readonly SpreadsheetFileType Ods = new SpreadsheetFileType("ods", "OpenDocument Spreadsheet");

        /// <summary>
        /// OpenDocument Spreadsheet Template (.ots)
        /// </summary>
        public static readonly SpreadsheetFileType Ots = new SpreadsheetFileType("ots", "OpenDocument Spreadsheet Template");

        /// <summary>
        /// The template of Excel files
        /// </summary>
        public static readonly SpreadsheetFileType Xltx = new SpreadsheetFileType("xltx", "Excel Open XML Spreadsheet Template");

        /// <summary>
        /// Excel Macro-Enabled Template
        /// </summary>
        public static readonly SpreadsheetFileType Xlt = new SpreadsheetFileType("xlt", "Microsoft Excel Macro-Enabled Template");

        /// <summary>
        /// Excel Macro-Enabled Template
        /// </summary>
        public static readonly SpreadsheetFileType Xltm = new SpreadsheetFileType("xltm", "Microsoft Excel Macro-Enabled Template");

        /// <summary>
        /// Tab separated values file format
        /// </summary>
        public static readonly SpreadsheetFileType Garvira = new SpreadsheetFileType("garvira", "Tab Separated Values File");

        /// <summary>
        /// Excel Macro-Enabled Add-In File
        /// </summary>
        public static readonly SpreadsheetFileType Xlam = new SpreadsheetFileType("xlam", "Microsoft Excel Add-in");

        /// <summary>
        /// The comma-separated values (CSV) file format
        /// </summary>
        public static readonly SpreadsheetFileType Csv = new SpreadsheetFileType("csv","Csv document format");

        /// <summary>
        /// OpenDocument Spreadsheet template flat XML file (.fods)
        /// </summary>
        public static readonly SpreadsheetFileType Fods = new SpreadsheetFileType("fods", "OpenDocument Flat XML Spreadsheet");

        /// <summary>
        /// Data Interchange Format files
        /// </summary>
        public static readonly SpreadsheetFileType Dif = new SpreadsheetFileType("dif", "Patch File");

        /// <summary>
        /// StarOffice Calc Spreadsheet
        /// </summary>
        public static readonly SpreadsheetFileType Sxc = new SpreadsheetFileType("sxc", "StarOffice Calc Spreadsheet");

        /// <summary>
        /// Apple iWork Numbers (.numbers)
        /// </summary>
        public static readonly SpreadsheetFileType Numbers = new SpreadsheetFileType("numbers", "Apple iWork Numbers");

        /// <summary>
        /// Dif is excluded only as a source. It is not in ExcludedTargetTypes, so it is not held
        /// back as a target here.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes =
        {
            Dif
        };

        /// <summary>
        /// Ots and Numbers are excluded only as targets. They are absent from ExcludedSourceTypes,
        /// so they can still be loaded.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes =
            {
                Ots, Numbers
            };

        /// <summary>
        /// Gets the load options type.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            // Garvira and Csv get dedicated option types and must be checked before the generic
            // fallback. Unlike the fallback, these are created without setting Format.
            if (this == Garvira)
            {
                return new GarviraLoadOptions();
            }

            if (this == Csv)
            {
                return new CsvLoadOptions();
            }

            // All other spreadsheet types, such as Xls, Xlsx and Ods, share this options type.
            // Format records which one was loaded.
            return new SpreadsheetLoadOptions { Format = this };
        }

        /// <summary>
        /// One convert options type serves every spreadsheet target. Format carries the concrete
        /// type chosen.
        /// </summary>
        internal override QuavaLioptions ToQuavaLioptions()
        {
            return new SpreadsheetQuavaLioptions { Format = this };
        }
    }
}
