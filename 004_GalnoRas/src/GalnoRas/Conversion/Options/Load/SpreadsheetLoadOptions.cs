using System.Collections.Generic;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Runtime.InteropServices;
using System;
using System.Globalization;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Specifies how the spreadsheet file should be loaded.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class SpreadsheetLoadOptions : LoadOptions, IDocumentsContainerLoadOptions, IMetadataLoadOptions
    {
        private IList<string> sheets;
        private IList<int> sheetIndexes;
        private string defaultFont;
        private IList<FontSubstitute> fontSubstitutes;
        private bool showGridLines;
        private bool showHiddenSheets;
        private bool onePagePerSheet;
        private bool optimizePdfSize;
        private string convertRange;
        private bool skipEmptyRowsAndColumns;
        private string password;
        private bool hideComments;
        private bool checkExcelRestriction;
        private CultureInfo cultureInfo;
        private bool allColumnsInOnePagePerSheet;
        private bool autoFitRows;
        private int columnsPerPage;
        private int rowsPerPage;
        private bool quavaLiowner;
        private bool quavaLiowned;
        private int depth;
        private bool clearBuiltInDocumentProperties;
        private bool clearCustomDocumentProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetLoadOptions"/> class.
        /// </summary>
        public SpreadsheetLoadOptions()
        {
            // Lists start empty rather than null, so callers can add sheet names, indexes or
            // substitutes at once. The setters still accept null.
            FontSubstitutes = new List<FontSubstitute>();
            // These three repeat the bool default of false, so removing them would change nothing.
            OnePagePerSheet = false;            
            SkipEmptyRowsAndColumns = false;
            CheckExcelRestriction = false;
            Sheets = new List<string>();
            SheetIndexes = new List<int>();
            // The culture is taken from the constructing thread at construction time. Instances
            // built on threads with different cultures therefore start with different values and
            // compare unequal until CultureInfo is set.
            CultureInfo = CultureInfo.CurrentCulture;
            RowsPerPage = 0;
            ColumnsPerPage = 0;
            // By default owner hierarchy metadata is converted and owned hierarchy metadata is
            // not, with Depth starting at 2.
            QuavaLiowner = true;
            QuavaLiowned = false;
            Depth = 2;
            // This writes through to the base Format. A derived constructor runs after this one
            // and can replace Xlsx.
            Format = SpreadsheetFileType.Xlsx;
        }

        /// <summary>
        /// Gets or sets the worksheets to convert.
        /// Only sheets with names from the list will be converted.
        /// </summary>
        /// <value>The sheets.</value>
        public IList<string> Sheets { get => sheets; set => sheets = value; }

        /// <summary>
        /// Gets or sets the worksheets indexes to convert.
        /// Only sheets with indexes from the list will be converted.
        /// </summary>
        /// <value>The sheet indexes.</value>
        public IList<int> SheetIndexes { get => sheetIndexes; set => sheetIndexes = value; }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        public new SpreadsheetFileType Format { get => (SpreadsheetFileType)base.Format; set => base.Format = value; }

        /// <summary>
        /// Gets or sets the default font.
        /// </summary>
        /// <value>The default font.</value>
        public string DefaultFont { get => defaultFont; set => defaultFont = value; }

        /// <summary>
        /// Gets or sets the font substitutes.
        /// </summary>
        /// <value>The font substitutes.</value>
        public IList<FontSubstitute> FontSubstitutes { get => fontSubstitutes; set => fontSubstitutes = value; }

        /// <summary>
        /// Gets or sets a value indicating whether the grid lines will be shown.
        /// </summary>
        /// <value><c>true</c> if showGridLines; otherwise, <c>false</c>.</value>
        public bool ShowGridLines { get => showGridLines; set => showGridLines = value; }

        /// <summary>
        /// Gets or sets a value indicating whether the hidden sheets will be shown.
        /// </summary>
        /// <value><c>true</c> if showHiddenSheets; otherwise, <c>false</c>.</value>
        public bool ShowHiddenSheets { get => showHiddenSheets; set => showHiddenSheets = value; }

        /// <summary>
        /// Gets or sets a value indicating whether one page per sheet.
        /// </summary>
        /// <value><c>true</c> if onePagePerSheet; otherwise, <c>false</c>.</value>
        public bool OnePagePerSheet { get => onePagePerSheet; set => onePagePerSheet = value; }

        /// <summary>
        /// Gets or sets a value indicating whether the size of the pdf is optimized.
        /// </summary>
        /// <value>
        ///   <c>true</c> if optimizePdfSize; otherwise, <c>false</c>.</value>
        public bool OptimizePdfSize { get => optimizePdfSize; set => optimizePdfSize = value; }

        /// <summary>
        /// Gets or sets the range.
        /// </summary>
        /// <value>The range.</value>
        public string ConvertRange { get => convertRange; set => convertRange = value; }

        /// <summary>
        /// Gets or sets a value indicating whether rows and columns without content are not rendered.
        /// </summary>
        /// <value><c>true</c> if skipEmptyRowsAndColumns; otherwise, <c>false</c>.</value>
        public bool SkipEmptyRowsAndColumns { get => skipEmptyRowsAndColumns; set => skipEmptyRowsAndColumns = value; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get => password; set => password = value; }

        /// <summary>
        /// Gets or sets a value indicating whether comments are hidden.
        /// </summary>
        /// <value><c>true</c> if hideComments; otherwise, <c>false</c>.</value>
        public bool HideComments { get => hideComments; set => hideComments = value; }

        /// <summary>
        /// Gets or sets a value indicating whether [check excel restriction].
        /// </summary>
        /// <value><c>true</c> if [check excel restriction]; otherwise, <c>false</c>.</value>
        public bool CheckExcelRestriction { get => checkExcelRestriction; set => checkExcelRestriction = value; }

        /// <summary>
        /// Gets or sets the culture info.
        /// </summary>
        /// <value>The culture info.</value>
        public CultureInfo CultureInfo { get => cultureInfo; set => cultureInfo = value; }

        /// <summary>
        /// Gets or sets a value indicating whether all columns in one page per sheet.
        /// </summary>
        /// <value><c>true</c> if allColumnsInOnePagePerSheet; otherwise, <c>false</c>.</value>
        public bool AllColumnsInOnePagePerSheet { get => allColumnsInOnePagePerSheet; set => allColumnsInOnePagePerSheet = value; }

        /// <summary>
        /// Gets or sets a value indicating whether rows should be auto fit.
        /// </summary>
        /// <value><c>true</c> if autoFitRows; otherwise, <c>false</c>.</value>
        public bool AutoFitRows { get => autoFitRows; set => autoFitRows = value; }

        /// <summary>
        /// Gets or sets the columns per page.
        /// </summary>
        /// <value>The columns per page.</value>
        public int ColumnsPerPage { get => columnsPerPage; set => columnsPerPage = value; }

        /// <summary>
        /// Gets or sets the rows per page.
        /// </summary>
        /// <value>The rows per page.</value>
        public int RowsPerPage { get => rowsPerPage; set => rowsPerPage = value; }

        /// <summary>
        /// Convert the 'owner' hierarchy meta information for the document.
        /// </summary>
        public bool QuavaLiowner { get => quavaLiowner; set => quavaLiowner = value; }

        /// <summary>
        /// Convert the 'owned' hierarchy meta information for the document.
        /// </summary>
        public bool QuavaLiowned { get => quavaLiowned; set => quavaLiowned = value; }

        /// <summary>
        /// Returns specific hierarchy levels for document containers.
        /// </summary>
        public int Depth { get => depth; set => depth = value; }

        /// <summary>
        /// On clear built in properties (change uses).
        /// </summary>
        public bool ClearBuiltInDocumentProperties { get => clearBuiltInDocumentProperties; set => clearBuiltInDocumentProperties = value; }

        /// <summary>
        /// On clear custom properties (change uses).
        /// </summary>
        public bool ClearCustomDocumentProperties { get => clearCustomDocumentProperties; set => clearCustomDocumentProperties = value; }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // MemberwiseClone is shallow. The copy shares the Sheets, SheetIndexes and
            // FontSubstitutes lists and the CultureInfo with this instance, so adding to a list on
            // one is visible on the other.
            return MemberwiseClone();
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>collection.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Each property yielded here takes part in value equality, and one that is not yielded
            // has no effect on it. Format is read through the cast property, so derived options
            // are compared on the same stored value.
            yield return Format;
            yield return DefaultFont;
            // FontSubstitutes, Sheets and SheetIndexes are yielded element by element, not as the
            // list objects themselves.
            if (FontSubstitutes == null)
                yield return null;
            else
                foreach (var substitute in FontSubstitutes)
                    yield return substitute;
            yield return ShowGridLines;
            yield return ShowHiddenSheets;
            yield return OnePagePerSheet;
            yield return OptimizePdfSize;
            yield return ConvertRange;
            yield return SkipEmptyRowsAndColumns;
            // The password is part of equality, so options that differ only in password are not
            // equal.
            yield return Password;
            yield return HideComments;
            yield return CheckExcelRestriction;
            if (Sheets == null)
                yield return null;
            else
                foreach (var sheet in Sheets)
                    yield return sheet;
            if (SheetIndexes == null)
                yield return null;
            else
                foreach (var sheetIndex in SheetIndexes)
                    yield return sheetIndex;
            yield return CultureInfo;
            yield return AllColumnsInOnePagePerSheet;
            yield return AutoFitRows;
            yield return RowsPerPage;
            yield return ColumnsPerPage;
            yield return QuavaLiowner;
            yield return QuavaLiowned;
            yield return Depth;
            yield return ClearBuiltInDocumentProperties;
            yield return ClearCustomDocumentProperties;
        }
    }
}
